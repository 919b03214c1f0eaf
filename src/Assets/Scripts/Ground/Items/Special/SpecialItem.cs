/// <summary>
/// Equippable item of Special type whose equip hooks have no effect.
/// </summary>
public class SpecialItem : EquippableItem
{
    public SpecialItem() : base(ItemType.Special)
    { }

    public override void OnEquip()
    {

    }

    public override void OnUnequip()
    {

    }
}
