using UnityEngine;

public class Mantle : ParentItem
{
    /// <summary>
    /// Turns on the transparent player, whom enemies do not see.
    /// </summary>
    public override void StartUseItem()
    {
        CharacterManager.Instance().TransparentPlayer();
    }

    public override void EndUseItem()
    {
        CharacterManager.Instance().StopTransparentPlayer();
    }
}
