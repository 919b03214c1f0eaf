/// <summary>
/// Armor is 0 and Fuel is 5; inserting a member shifts every later value.
/// </summary>
public enum ItemType
{
    Armor,
    Boots,
    Special,
    Food,
    Cookable,
    Fuel
}
