using UnityEngine;

public class Invincible : ParentItem
{
    /// <summary>
    /// Turns on invincibility: neither seen by enemies nor hurt by traps.
    /// </summary>
    public override void StartUseItem()
    {
        CharacterManager.Instance().StartToUnbeatable();
    }

    public override void EndUseItem()
    {
        // StopUnbeatable leaves the particle that StartToUnbeatable showed, so it is stopped here.
        CharacterManager.Instance().StopUnbeatable();

        CharacterManager.Instance().StopItemParticle("Item/FastShoes/FastShoesParticleFinish");
    }
}
