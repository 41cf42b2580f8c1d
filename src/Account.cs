using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's account: chosen flag, hard currency and the charges of each special.
/// </summary>
public class Account : Singleton<Account>
{
    public string CurrentFlag = "Default";
    public int HardCurrency;
    public Dictionary<SpecialType, int> SpecialPowerAmounts = new Dictionary<SpecialType, int>()
    {
        { SpecialType.Airstrike, 0 },
        { SpecialType.Repair, 0 },
        { SpecialType.Torpedo, 0 },
        { SpecialType.Missile, 0 },
        { SpecialType.Flamethrower, 0 }
    };
}
