/// <summary>
/// Names five special kinds: airstrike, repair, torpedo, missile and flamethrower.
/// </summary>
public enum SpecialType
{
    Airstrike,
    Repair,
    Torpedo,
    Missile,
    Flamethrower
}
