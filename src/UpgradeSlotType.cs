/// <summary>
/// Names four upgrade slots: two gun slots, armor and speed.
/// </summary>
public enum UpgradeSlotType
{
    PrimairyGun,
    SecondaryGun,
    Armor,
    Speed
}
