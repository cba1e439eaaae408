/*
 * Starts CharacterManager's iron body when the item is used; on end, stops it and the outline
 * change.
 */
using UnityEngine;

public class IronBody : ParentItem
{
    public override void StartUseItem()
    {
        CharacterManager.Instance().StartToIronBody();
    }

    public override void EndUseItem()
    {
        CharacterManager.Instance().StopIronBody();

        CharacterManager.Instance().StopChangeOutline();
    }
}
