/*
 * Base for enemy vehicles. On Start it registers itself with EventManager and spawns the model
 * named by TankType. InitializeShip applies speed and difficulty-scaled health from the ship's
 * enemy data before base setup runs. Guns come from the first upgrade gun of the first gun slot in
 * the player data, every listed slot fires flak, and each gun gets an equal share of the scaled
 * damage. Models go on the "Enemy" layer, with "Wheels" also passed, and they fire through
 * EnemyFireable components.
 */
using UnityEngine;
using UnityEngine.AI;
using WelbeVel;

public class Enemy : CharacterShip
{
    public bool IsBoss;
    public TankType TankType;

    protected EnemyShipData shipData;
    protected PlayerShipData playerData;

    protected float difficultyModifier = 1;

    protected override void Start()
    {
        base.Start();
        Register();

        SpawnShip(TankType.ToString());
    }

    /// <summary>
    /// Allied subclasses override this to register as allies instead.
    /// </summary>
    protected virtual void Register()
    {
        EventManager.RegisterEnemy(transform);
    }

    protected override void InitializeShip(ShipObject obj)
    {
        shipData = obj.EnemyData as EnemyShipData;
        playerData = obj.ShipData as PlayerShipData;
        if (shipData != null)
        {
            setVehicleStats.PassVehicleSpeed(shipData.Speed);

            // The modifier is read before health is set, so health and gun damage in GetGunValues
            // use the same value; for example, 200 health at modifier 1.5 starts at 300.
            difficultyModifier = GetDifficultyModifier();
            var health = GetComponent<Health>();
            health.StartHealth = shipData.Health * difficultyModifier;
            health.ResetHealth();
        }        

        // Runs last, after shipData, playerData and difficultyModifier have been filled.
        base.InitializeShip(obj);
    }

    protected virtual float GetDifficultyModifier()
    {
        return EventManager.RequestDifficulty();
    }

    protected override GameObject GetGunForSlot(SlotType slot, bool controllable)
    {
        // Ignores slot and controllable, so every slot gets the same gun; playerData must have at
        // least one gun slot with at least one upgrade name.
        GameObject mainGunGO = Singleton<Database>.Instance.GetGun(playerData.GunSlots[0].UpgradeGunNames[0]).Prefab;        
        return mainGunGO;
    }

    protected override ProjectileType GetProjectileForSlot(SlotType slot)
    {
        // Slots not listed below return ProjectileType.None.
        ProjectileType type = ProjectileType.None;
        switch (slot)
        {
            case SlotType.MainGunsA1:
                type = ProjectileType.FlakCannon;
                break;
            case SlotType.MainGunsA2:
                type = ProjectileType.FlakCannon;
                break;
            case SlotType.SideGunsB:
                type = ProjectileType.FlakCannon;
                break;
            case SlotType.SideGunsC:
                type = ProjectileType.FlakCannon;
                break;
            case SlotType.SideGunsD:
                type = ProjectileType.FlakCannon;
                break;
            case SlotType.JPMainGunsA1:
                type = ProjectileType.FlakCannon;
                break;
            case SlotType.JPSideGunsB2:
                type = ProjectileType.FlakCannon;
                break;
            case SlotType.JPSideGunsC:
                type = ProjectileType.FlakCannon;
                break;
            case SlotType.JPSideGunsD:
                type = ProjectileType.FlakCannon;
                break;
            default:
                break;
        }
        return type;
    }

    protected override void GetGunValues(SlotType slot, out float damage, out float fireRate, out float range)
    {
        if (shipData != null)
        {
            // Damage is split evenly across gun slots: Damage 30 at modifier 1.5 with 3 slots
            // gives 15 per gun. Without shipData, every value is zero.
            damage = shipData.Damage * difficultyModifier / playerData.GunSlots.Count;
            fireRate = shipData.FireRate;
            range = shipData.Range;
        }
        else
        {
            damage = 0;
            fireRate = 0;
            range = 0;
        }

        switch (slot)
        {
            case SlotType.MainGunsA1:
                break;

            case SlotType.MainGunsA2:
                break;

            case SlotType.SideGunsB:
                break;

            case SlotType.SideGunsC:
                break;

            case SlotType.SideGunsD:
                break;

            default:
                break;
        }
    }

    protected override void SetShipLayer(GameObject go)
    {
        WelbeVel.Utility.UtilityFunctions.SetLayerRecursively(go, LayerMask.NameToLayer("Enemy"), LayerMask.NameToLayer("Wheels"));
    }

    protected override Fireable AddFireableComponent()
    {
        return gameObject.AddComponent<EnemyFireable>();
    }
}
