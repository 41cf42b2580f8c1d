/*
 * Defines the designer-edited ship data. Enemy and player ship assets share a UI name, flag and
 * gun-slot layout from ShipDataObject. PlayerShipData adds purchase details and a min/max level
 * for each of four stats, limited in the inspector to 0 to 1.2. Its two lookups turn an upgrade
 * slot into the matching level and a gun slot type into damage, range and fire-rate modifiers.
 * ShipStats holds a ship's unlock flag and its upgrade levels, which are looked up by slot type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "EnemyShipData", menuName = "Warships/EnemyShipData", order = 1)]
public class EnemyShipData : ShipDataObject
{
    [Header("Enemy Info")]
    public int DestructionReward;

    [Header("Damage")]
    public float Damage;
    public float FireRate;
    public float Range;

    [Header("Stats")]
    public float Health;
    public float Speed;
}

/// <summary>
/// This class shares its name with UnityEngine's RangeAttribute. The [Range(...)] attributes in
/// this file still bind to the attribute because this class does not derive from Attribute.
/// </summary>
[Serializable]
public class Range
{
    public float Max;
    public float Min;
    public float CommanderBoost;
}

[Serializable]
public class GunInfo
{
    public Range Damage;
    public Range Range;
    public Range FireRate;
}

[Serializable]
public class GunSlotTypeModifier
{
    public SlotType SlotType;

    /// <summary>
    /// These defaults of 1 also fill the new instance that GetGunModifiers returns when no entry
    /// matches.
    /// </summary>
    [Range(0, 1.2f)]
    [Space]
    public float Damage = 1;

    [Range(0, 1.2f)]
    [Space]
    public float Range = 1;

    [Range(0, 1.2f)]
    [Space]
    public float FireRate = 1;
}

[Serializable]
[CreateAssetMenu(fileName = "PlayerShipData", menuName = "Warships/PlayerShipData", order = 1)]
public class PlayerShipData : ShipDataObject
{
    public bool Locked = true;

    [Header("Item Info")]
    public int SoftCurrency;
    public int HardCurrency;
    public bool IAPOnly;
    public float RewardMultiplier = 1;
    public bool DailyRewards;
    public string DailyRewardText;
    /// <summary>
    /// Being const, this value can be used in the Range attribute arguments below. Those attributes
    /// limit inspector sliders only, not values set from code.
    /// </summary>
    public const float MAX_RANGE = 1.2f;
    [WelbeVel.IAP.UI.IAPProductsName]
    public string IAPId;

    public CameraSetting ShopCameraSettings;

    [Header("Ship Stats")]
    [Range(0, MAX_RANGE)]
    public float PrimaryGunLvlMin;
    [Range(0, MAX_RANGE)]
    public float PrimaryGunLvlMax;
    public float CommanderPrimaryDamage;

    [Range(0, MAX_RANGE)]
    [Space]
    public float AutomaticGunLvlMin;
    [Range(0, MAX_RANGE)]
    public float AutomaticGunLvlMax;
    public float CommanderAutomaticDamage;

    [Range(0, MAX_RANGE)]
    [Space]
    public float ArmorLvlMin;
    [Range(0, MAX_RANGE)]
    public float ArmorLvlMax;
    public float CommanderArmor;

    [Range(0, MAX_RANGE)]
    [Space]
    public float SpeedLvlMin;
    [Range(0, MAX_RANGE)]
    public float SpeedLvlMax;
    public float CommanderSpeed;

    [Space]
    public GunSlotTypeModifier[] GunModifiers;

    [Space]
    public UpgradeInfo[] UpgradeItems;

    [Serializable]
    public class UpgradeInfo
    {
        public UpgradeSlotType UpgradeSlot;
        public UpgradeCurrency[] UpgradeCurrencys;
    }
    [Serializable]
    public class UpgradeCurrency
    {
        public int Currency;
        public CurrencyType CurrencyType = CurrencyType.SoftCurrency;
    }

    #region public methods

    /// <summary>
    /// Returns the min level, or the max when getMax is true, for one of the four listed slots. Any
    /// other slot value returns 0. Example: Armor with getMax true returns ArmorLvlMax.
    /// </summary>
    public float GetUpgradeLevel(UpgradeSlotType slot, bool getMax = false)
    {
        switch (slot)
        {
            case UpgradeSlotType.PrimairyGun:
                return getMax ? PrimaryGunLvlMax : PrimaryGunLvlMin;
            case UpgradeSlotType.SecondaryGun:
                return getMax ? AutomaticGunLvlMax : AutomaticGunLvlMin;
            case UpgradeSlotType.Armor:
                return getMax ? ArmorLvlMax : ArmorLvlMin;
            case UpgradeSlotType.Speed:
                return getMax ? SpeedLvlMax : SpeedLvlMin;
        }
        return 0;
    }

    public GunSlotTypeModifier GetGunModifiers(SlotType slotType)
    {
        // Array.Find returns the first match, or null if there is none, and it throws
        // ArgumentNullException when GunModifiers itself is null.
        GunSlotTypeModifier modifier = Array.Find(GunModifiers, a => a.SlotType == slotType);

        if (modifier == null)
        {
            // A new instance is created on every miss, with SlotType at its default and all three
            // values at 1. Callers need no null check, and changes to it never reach the asset.
            return new GunSlotTypeModifier();
        }

        return modifier;
    }

    #endregion
}

public abstract class ShipDataObject : ScriptableObject
{
    [Header("UI")]
    public string UIFriendlyName;
    public Sprite UIFlag;

    public float yOffset;

    [Space]
    [Header("Guns")]
    public List<GunSlot> GunSlots = new List<GunSlot>();

    [Serializable]
    public class GunSlot
    {
        public SlotType SlotType;
        public List<Vector3> Locations = new List<Vector3>();
        public List<float> YRotation = new List<float>();
        public bool Controllable;
        public List<Vector2> RotationLimit = new List<Vector2>();
        public string[] UpgradeGunNames;
    }
}

[Serializable]
public class UpgradeSlotInfo
{
    public int Level;
    public UpgradeSlotType SlotType;
}

[Serializable]
public class ShipStats
{
    public bool Unlocked;
    public List<UpgradeSlotInfo> Upgrades = new List<UpgradeSlotInfo>();

    #region public methods

    /// <summary>
    /// Returns null both when Upgrades is null and when no entry has this slot type. If several
    /// entries share a type, List.Find returns the first.
    /// </summary>
    public UpgradeSlotInfo GetUpgrade(UpgradeSlotType slotType)
    {
        if (Upgrades == null)
        {
            return null;
        }

        return Upgrades.Find(x => x.SlotType == slotType);
    }

    #endregion
}
