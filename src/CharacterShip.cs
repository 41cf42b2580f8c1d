using UnityEngine;
using ZenmerexGames.ShipSystem;

/// <summary>
/// A ship that spawns its model from the Database and builds a Fireable with guns for each of its
/// gun slots. The hooks' own bodies are the player's; Enemy overrides them.
/// </summary>
public class CharacterShip : MonoBehaviour
{
    public float Speed = 10;
    public float Acceleration = 1;
    public float RotationSpeed = 1;

    protected float currentSpeed;
    protected float currentRotation;
    protected VehicleController setVehicleStats;
    protected ShipObject shipObject;

    private void Awake()
    {
        setVehicleStats = GetComponent<VehicleController>();
    }

    protected virtual void Start()
    {
    }

    /// <summary>
    /// Moves along the forward axis at currentSpeed and turns about Y by currentRotation degrees a
    /// second.
    /// </summary>
    protected virtual void Update()
    {
        transform.position += transform.forward * currentSpeed * Time.deltaTime;
        transform.Rotate(0, currentRotation * Time.deltaTime, 0);
    }

    protected virtual void FixedUpdate()
    {
        Navigation();
    }

    protected virtual void Navigation()
    {
    }

    public virtual void SpawnShip(string ID)
    {
        ShipObject obj = Singleton<Database>.Instance.GetShip(ID);
        GameObject ship = Instantiate(obj.Prefab, transform.position + Vector3.up * obj.ShipData.yOffset, transform.rotation, transform);
        SetShipLayer(ship);
        InitializeShip(obj);
    }

    /// <summary>
    /// Builds a Fireable with its guns for every gun slot, then gives each special the damage of
    /// the first controllable Fireable.
    /// </summary>
    protected virtual void InitializeShip(ShipObject obj)
    {
        shipObject = obj;
        Fireable mainFireable = null;

        foreach (var slot in obj.ShipData.GunSlots)
        {
            Fireable fireable = AddFireableComponent();
            fireable.SlotType = slot.SlotType;
            fireable.Controllable = slot.Controllable;

            float damage, fireRate, range;
            GetGunValues(slot.SlotType, out damage, out fireRate, out range);
            var projectile = Singleton<Database>.Instance.GetProjectile(GetProjectileForSlot(slot.SlotType));
            fireable.Initialize(projectile != null ? projectile.Shell : null, damage, fireRate, range);

            GameObject gunPrefab = GetGunForSlot(slot.SlotType, slot.Controllable);
            for (int i = 0; i < slot.Locations.Count; i++)
            {
                GameObject gunGO = Instantiate(gunPrefab, transform.position, transform.rotation, transform);
                gunGO.transform.localPosition = slot.Locations[i];
                gunGO.transform.localEulerAngles = new Vector3(0, slot.YRotation[i], 0);

                Gun gun = gunGO.GetComponent<Gun>();
                gun.CanPitch = gun.Barrel != null;
                if (i < slot.RotationLimit.Count)
                {
                    gun.HasRotationLimit = true;
                    gun.SetRotationLimit(slot.RotationLimit[i]);
                }
                fireable.Guns.Add(gun);
            }

            if (mainFireable == null && slot.Controllable)
            {
                mainFireable = fireable;
            }
        }

        float mainDamage = mainFireable != null ? mainFireable.Damage : 0;
        foreach (var special in GetComponentsInChildren<SpecialFireable>())
        {
            special.InitializeSpecial(mainDamage);
        }
    }

    protected virtual Fireable AddFireableComponent()
    {
        return gameObject.AddComponent<PlayerFireable>();
    }

    protected virtual void SetShipLayer(GameObject go)
    {
        WelbeVel.Utility.UtilityFunctions.SetLayerRecursively(go, LayerMask.NameToLayer("Player"));
    }

    protected virtual GameObject GetGunForSlot(SlotType slot, bool controllable)
    {
        return GetSlotGun(slot).Prefab;
    }

    protected virtual ProjectileType GetProjectileForSlot(SlotType slot)
    {
        return GetSlotGun(slot).Projectile;
    }

    /// <summary>
    /// The slot gun's minimum values times the ship's modifiers for that slot.
    /// </summary>
    protected virtual void GetGunValues(SlotType slot, out float damage, out float fireRate, out float range)
    {
        GunInfo info = GetSlotGun(slot).Info;
        GunSlotTypeModifier modifier = ((PlayerShipData)shipObject.ShipData).GetGunModifiers(slot);
        damage = info.Damage.Min * modifier.Damage;
        fireRate = info.FireRate.Min * modifier.FireRate;
        range = info.Range.Min * modifier.Range;
    }

    /// <summary>
    /// The gun named first in the slot's UpgradeGunNames.
    /// </summary>
    private GunObject GetSlotGun(SlotType slot)
    {
        var gunSlot = shipObject.ShipData.GunSlots.Find(s => s.SlotType == slot);
        return Singleton<Database>.Instance.GetGun(gunSlot.UpgradeGunNames[0]);
    }
}
