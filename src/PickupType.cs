/// <summary>
/// Kinds of pickup; DamageIncrease is the single value defined.
/// </summary>
public enum PickupType
{
    DamageIncrease
}
