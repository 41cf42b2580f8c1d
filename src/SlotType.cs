/// <summary>
/// Gun slot names, as set on each Fireable's SlotType field.
/// </summary>
public enum SlotType
{
    MainGunsA1,
    MainGunsA2,
    SideGunsB,
    SideGunsC,
    SideGunsD,
    JPMainGunsA1,
    JPSideGunsB2,
    JPSideGunsC,
    JPSideGunsD
}
