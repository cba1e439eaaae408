/*
 * Base item: subclasses override the empty start and end hooks, and a process time is kept through
 * virtual accessors.
 */
using UnityEngine;

public class ParentItem
{
    protected float itemProcessTime;

    public virtual void StartUseItem()
    {

    }

    public virtual void EndUseItem()
    {

    }

    public virtual float GetTime()
    {
        return itemProcessTime;
    }

    public virtual void SetTime(float itemTime)
    {
        itemProcessTime = itemTime;
    }
}
