/*
 * Armor adds its damageReduction to the player's stats on equip and subtracts the same amount on
 * unequip, so the two calls must stay paired.
 */
using UnityEngine;

public class ArmorItem : EquippableItem
{
    [Range(0f, 1f)]
    public float damageReduction = 0.05f;

    public ArmorItem() : base(ItemType.Armor)
    { }

    public override void OnEquip()
    {
        GameSystem.instance.playerStats.damageReduction += damageReduction;
    }

    public override void OnUnequip()
    {
        GameSystem.instance.playerStats.damageReduction -= damageReduction;
    }
}
