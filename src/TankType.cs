/// <summary>
/// Enemy ship kinds; the name is the Database ship ID that Enemy spawns.
/// </summary>
public enum TankType
{
    LightTank
}
