/*
 * Starts CharacterManager's fast shoes when the item is used; on end, stops them and the outline
 * change.
 */
using UnityEngine;

public class FastShoes : ParentItem
{
    public override void StartUseItem()
    {
        CharacterManager.Instance().StartFastShoes();
    }

    public override void EndUseItem()
    {
        CharacterManager.Instance().StopFastShoes();

        CharacterManager.Instance().StopChangeOutline();
    }
}
