/*
 * Builds a playable scene in code. Essentials creates the singletons, the camera and the GUI tree,
 * and fills the Database with projectile, gun and ship prefabs; Player, Enemy, TankTree and
 * Aircraft then add the actors that use that content. Essentials must run first: it sets the
 * static Shell and Bomb prefabs that ShipPrefab and Aircraft hand on, and it adds the PlayerShip
 * entry that the player's ship looks up by ID. Every asset goes through Prefab, and Child places
 * sub-objects by local position, so guns, muzzles and launchers sit relative to their owners.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Movement;
using UnityEngine;
using UnityEngine.AI;
using WelbeVel.Audio;
using ZenmerexGames;
using ZenmerexGames.ShipSystem;

/// <summary>
/// Builds in code the scene that Unity would load: the singletons with a filled Database, a camera,
/// the GUI, the player's ship, an enemy tank and an aircraft, each as the game's scripts expect.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The flak cannon's shell prefab, set by Essentials. ShipPrefab also loads it into the
    /// player's torpedo tube, so it is assigned before the first ShipPrefab call.
    /// </summary>
    public static GameObject Shell;
    /// <summary>
    /// The bomb prefab, set by Essentials and read by Aircraft, so Aircraft must run after
    /// Essentials or its BombDrop gets null.
    /// </summary>
    public static GameObject Bomb;

    /// <summary>
    /// The singletons, the Database with its prefabs, the main camera and the GUI root.
    /// </summary>
    public static Database Essentials()
    {
        var essentials = new GameObject("Essentials");
        essentials.AddComponent<Account>();
        essentials.AddComponent<LoadInScenes>();
        essentials.AddComponent<AudioSource>();
        // The AudioSource goes on first because AudioManager's Awake caches this object's
        // AudioSource, and Awake runs as soon as AddComponent attaches the script.
        essentials.AddComponent<AudioManager>();
        var database = essentials.AddComponent<Database>();

        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 20, -40);

        var gui = new GameObject("GUI");
        // Creates each slash-separated path under GUI and reuses nodes that already exist. For
        // example, after NewControls/Fire, the path NewControls/Power-Ups/Repair finds NewControls
        // and only adds Power-Ups and Repair.
        foreach (var path in new[] { "MissionObjectives", "Status", "NewControls/Fire", "NewControls/Pauze",
            "NewControls/Power-Ups/Repair", "NewControls/Targetting/MissionTimeBG" })
        {
            var parent = gui.transform;
            foreach (var name in path.Split('/'))
            {
                var child = parent.Find(name);
                if (child == null)
                {
                    child = new GameObject(name).transform;
                    child.SetParent(parent, false);
                }
                parent = child;
            }
        }
        gui.AddComponent<GUIInputController>();

        // The flak shell does no damage itself and has blast radius 5; the bomb carries 60 damage
        // over radius 15.
        Shell = Projectile("Shell", 0, 5);
        Bomb = Projectile("Bomb", 60, 15);
        database.Projectiles.Add(new ProjectileObject { Type = ProjectileType.FlakCannon, Shell = Shell });
        database.Projectiles.Add(new ProjectileObject { Type = ProjectileType.HomingMissile, Shell = Projectile("HomingMissile", 0, 5, true) });
        var flame = Prefab("Flame");
        flame.AddComponent<ParticleSystem>();
        flame.AddComponent<AudioSource>();
        database.Projectiles.Add(new ProjectileObject { Type = ProjectileType.Flamethrower, Shell = flame });

        // GetGunValues reads only the Min of each range. So this Cannon yields damage 20, fire
        // rate 0.5 and range 300, each multiplied by the slot's modifier.
        database.Guns.Add(new GunObject
        {
            Name = "Cannon",
            Prefab = GunPrefab("Cannon"),
            Projectile = ProjectileType.FlakCannon,
            Info = new GunInfo
            {
                Damage = new Range { Min = 20, Max = 40 },
                FireRate = new Range { Min = 0.5f, Max = 0.3f },
                Range = new Range { Min = 300, Max = 400 }
            }
        });

        // The player's hull has a controllable main slot facing forward and a side slot turned 90
        // degrees with rotation limit (-60, 60); Slot makes both offer Cannon.
        var playerShip = ScriptableObject.CreateInstance<PlayerShipData>();
        playerShip.GunModifiers = new GunSlotTypeModifier[0];
        // As the first controllable slot in the list, its Fireable supplies the damage that
        // InitializeShip hands to every special.
        playerShip.GunSlots.Add(Slot(SlotType.MainGunsA1, true, new Vector3(0, 2, 4), 0));
        var sideSlot = Slot(SlotType.SideGunsB, false, new Vector3(2, 2, 0), 90);
        // InitializeShip applies RotationLimit[i] to the gun at Locations[i], so this single entry
        // limits the side slot's one gun. The main slot's gun gets no limit set.
        sideSlot.RotationLimit.Add(new Vector2(-60, 60));
        playerShip.GunSlots.Add(sideSlot);
        database.Ships.Add(new ShipObject { ID = "PlayerShip", Prefab = ShipPrefab("PlayerShip", true), ShipData = playerShip });

        // The tank keeps its gun slots in a PlayerShipData and its combat stats in the
        // EnemyShipData given as EnemyData.
        var tankGuns = ScriptableObject.CreateInstance<PlayerShipData>();
        tankGuns.GunSlots.Add(Slot(SlotType.MainGunsA1, true, new Vector3(0, 2, 1), 0));
        var tankStats = ScriptableObject.CreateInstance<EnemyShipData>();
        tankStats.Damage = 15;
        tankStats.FireRate = 1;
        tankStats.Range = 200;
        tankStats.Health = 100;
        tankStats.Speed = 8;
        database.Ships.Add(new ShipObject { ID = "LightTank", Prefab = ShipPrefab("LightTank", false), ShipData = tankGuns, EnemyData = tankStats });

        var truck = ScriptableObject.CreateInstance<EnemyShipData>();
        truck.Health = 50;
        truck.Speed = 5;
        database.Ships.Add(new ShipObject { ID = "ConvoyTruck", Prefab = ShipPrefab("ConvoyTruck", false), ShipData = truck, EnemyData = truck });
        return database;
    }

    /// <summary>
    /// The player's ship, tagged "Player"; its Start registers it and spawns PlayerShip.
    /// </summary>
    public static GameObject Player(Vector3 position)
    {
        var go = new GameObject("Player");
        go.tag = "Player";
        go.transform.position = position;
        go.AddComponent<VehicleController>();
        var health = go.AddComponent<PlayerHealth>();
        health.StartHealth = 500;
        health.ResetHealth();
        // ShipID must match a Ships entry in the Database; here it is the PlayerShip added by
        // Essentials.
        go.AddComponent<Player>().ShipID = "PlayerShip";
        return go;
    }

    /// <summary>
    /// An enemy ship of type T with what its spawn needs: a BehaviorEventListener, a
    /// VehicleController and its health.
    /// </summary>
    public static T Enemy<T>(Vector3 position) where T : Enemy
    {
        // The object is named after T, so for EnemyTankAI the kill message and status lines print
        // "EnemyTankAI".
        var go = new GameObject(typeof(T).Name);
        go.transform.position = position;
        go.AddComponent<BehaviorEventListener>();
        // These components are attached before T, so an Awake in T that fetches them finds them,
        // as CharacterShip's Awake does for VehicleController.
        go.AddComponent<VehicleController>();
        go.AddComponent<EnemyHealth>();
        var enemy = go.AddComponent<T>();
        enemy.TankType = TankType.LightTank;
        return enemy;
    }

    /// <summary>
    /// The enemy tank's behaviour tree: circle the target on the NavMesh.
    /// </summary>
    public static BehaviorTree TankTree(GameObject tank, GameObject target)
    {
        tank.AddComponent<NavMeshAgent>();
        var tree = tank.AddComponent<BehaviorTree>();
        var circle = new CircleAttack();
        circle.target = target;
        tree.RootTask = circle;
        tank.AddComponent<BehaviorHelper>();
        return tree;
    }

    /// <summary>
    /// An aircraft with a bomb load and the tree of the project's aircraft tasks: turn to the
    /// target, throttle, and drop bombs when within range.
    /// </summary>
    public static GameObject Aircraft(Vector3 position, Transform target)
    {
        var go = new GameObject("Aircraft");
        go.transform.position = position;
        go.AddComponent<AirCraftController>();
        var bombs = go.AddComponent<BombDrop>();
        bombs.Bomb = Bomb;

        // The Transform converts to one SharedTransform that all four tasks share, so they all
        // read the same target.
        SharedTransform sharedTarget = target;
        // A Sequence runs its children in order and stops at the first failure, so AirCraftFire
        // runs only once WithinRange at 40 succeeds.
        var fire = new Sequence();
        fire.Children.Add(new WithinRange { Target = sharedTarget, Distance = 40, DiscardY = true });
        fire.Children.Add(new AirCraftFire { Target = sharedTarget });
        // The Parallel root runs turning, throttling and the bombing sequence side by side.
        var root = new Parallel();
        root.Children.Add(new TurnToTarget { Target = sharedTarget });
        root.Children.Add(new Throttle { Target = sharedTarget, DistanceToDeAccelerate = 60 });
        root.Children.Add(fire);
        var tree = go.AddComponent<BehaviorTree>();
        tree.RootTask = root;
        tree.RestartWhenComplete = true;
        return go;
    }

    public static GameObject Prefab(string name)
    {
        var go = new GameObject(name);
        Engine.MakePrefab(go);
        return go;
    }

    public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    static GameObject Projectile(string name, float damage, float blastRadius, bool homing = false)
    {
        var go = Prefab(name);
        var projectile = homing ? go.AddComponent<HomingAirstrike>() : go.AddComponent<Projectile>();
        projectile.BlastRadius = blastRadius;
        projectile.Damage = damage;
        return go;
    }

    /// <summary>
    /// A turret with a barrel, a fire position at its muzzle and a muzzle flash.
    /// </summary>
    public static GameObject GunPrefab(string name)
    {
        var go = Prefab(name);
        // The barrel sits 1 above the turret root and the fire position 2 ahead of the barrel, so
        // shots leave from (0, 1, 2) in turret space, where the flash also sits.
        var barrel = Child(go, "Barrel", new Vector3(0, 1, 0));
        var muzzle = Child(barrel, "FirePosition", new Vector3(0, 0, 2));
        var gun = go.AddComponent<Gun>();
        gun.Barrel = barrel;
        gun.PitchLimit = new Vector2(-12, 18);
        gun.FirePositions = new[] { muzzle.transform };
        gun.MuzzleFlashes = new[] { Child(muzzle, "MuzzleFlash", Vector3.zero).AddComponent<ParticleSystem>() };
        gun.RecoilObject = barrel;
        gun.KickAmount = -0.3f;
        return go;
    }

    /// <summary>
    /// Locations and YRotation get one entry each, and InitializeShip reads YRotation[i] for each
    /// Locations[i], so the two lists must grow together. GetSlotGun uses the first upgrade name,
    /// which here is always Cannon.
    /// </summary>
    static ShipDataObject.GunSlot Slot(SlotType type, bool controllable, Vector3 location, float yRotation)
    {
        var slot = new ShipDataObject.GunSlot { SlotType = type, Controllable = controllable, UpgradeGunNames = new[] { "Cannon" } };
        slot.Locations.Add(location);
        slot.YRotation.Add(yRotation);
        return slot;
    }

    /// <summary>
    /// A ship model; the player's carries a torpedo launcher and the air strike special.
    /// </summary>
    static GameObject ShipPrefab(string name, bool specials)
    {
        var go = Prefab(name);
        go.AddComponent<SphereCollider>().radius = 4;
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        if (specials)
        {
            var tube = Child(go, "TorpedoTube", new Vector3(0, 0, 6));
            var tubeGun = tube.AddComponent<Gun>();
            tubeGun.FirePositions = new[] { tube.transform };
            tubeGun.MuzzleFlashes = new ParticleSystem[0];
            var torpedo = tube.AddComponent<SpecialFireable>();
            torpedo.SpecialPowerType = SpecialType.Torpedo;
            torpedo.Guns.Add(tubeGun);
            // Initialize gets the flak Shell, damage 0, fire rate 0 and range 750. When the ship
            // spawns, InitializeShip calls InitializeSpecial on each SpecialFireable below it with
            // the main slot's damage.
            torpedo.Initialize(Shell, 0, 0, 750);
            Child(go, "Airstrike", Vector3.zero).AddComponent<SpecialFireable>().SpecialPowerType = SpecialType.Airstrike;
        }
        return go;
    }
}
