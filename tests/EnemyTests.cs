/*
 * Covers enemy and ally units spawned from the ship database. Spawn edits the LightTank gun slots
 * and loads a mission at a chosen difficulty before placing the enemy, so stats and gun counts
 * come from that data. MovingPlayer gives the player a velocity along +z. AimZ follows the first
 * EnemyFire projectile for one frame to find where its path crosses x = 0, and the lead tests
 * compare that point with the player's position.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// Enemy spawn and stats, convoys and allies, EndlessAI, EnemyShip steering, EnemyFireable.
public class EnemyTests : SceneTest
{
    static T Spawn<T>(int difficulty, Vector3 position) where T : Enemy
    {
        // Adds a second location to the first gun slot and a new SideGunsB slot with one Cannon,
        // so a spawned LightTank has guns split two and one across its EnemyFireable components.
        var slots = GameScene.Essentials().GetShip("LightTank").ShipData.GunSlots;
        slots[0].Locations.Add(new Vector3(6, 2, 1));
        slots[0].YRotation.Add(90);
        slots.Add(new ShipDataObject.GunSlot { SlotType = SlotType.SideGunsB, UpgradeGunNames = new[] { "Cannon" }, Locations = { Vector3.zero }, YRotation = { 0 } });
        Singleton<LoadInScenes>.Instance.LoadMission(1, 2, difficulty);
        return GameScene.Enemy<T>(position);
    }

    static GameObject MovingPlayer()
    {
        var p = GameScene.Player(Vector3.zero);
        // Moves the player 0.2 units per frame for ten frames, so it ends at z = 2 while still
        // moving; this is why the aim checks subtract 2.
        for (int i = 0; i < 10; i++)
        {
            Frames(1);
            p.transform.position += Vector3.forward * 0.2f;
        }
        return p;
    }

    static float AimZ()
    {
        var p = Object.FindObjectsOfType<Projectile>().First(s => s.gameObject.layer == LayerMask.NameToLayer("EnemyFire")).transform;
        var a = p.position;
        Frames(1);
        // Linearly extrapolates the shot's z to the line x = 0. For example, a = (150, _, 0)
        // followed by (140, _, 1) gives 0 + 1 × 150 / 10 = 15.
        return a.z + (p.position.z - a.z) * a.x / (a.x - p.position.x);
    }

    [Fact]
    public void EnemyTank_SpawnsDatabaseShipWithDifficultyStatsAndSlotGuns()
    {
        var e = Spawn<EnemyTankAI>(2, Vector3.zero);
        Frames(1);
        Assert.Contains(EventManager.Enemies, t => t == e.transform);
        Assert.Equal(LayerMask.NameToLayer("Enemy"), e.transform.Find("LightTank(Clone)").gameObject.layer);
        // At difficulty 2 the tank has 200 health and max speed 8, and every shot deals 15; the
        // three shots match the two-plus-one guns.
        Assert.Equal(200, e.GetComponent<Health>().CurrentHealth);
        Assert.Equal(8, e.VehicleController.MaxSpeed);
        Assert.Equal(new[] { 2, 1 }, e.GetComponents<EnemyFireable>().Select(f => f.Guns.Count));
        e.GetComponent<BehaviorEventListener>().ShipAttack(new GameObject("Target"));
        var shots = Object.FindObjectsOfType<Projectile>();
        Assert.Equal(3, shots.Length);
        Assert.All(shots, p => Assert.Equal(15, p.Damage));
    }

    [Fact]
    public void Convoys_SpawnTrucks_AlliesRegisterOnAllyLayerWithShipDataStats()
    {
        GameScene.Essentials().GetShip("ConvoyTruck").EnemyData = null;
        Singleton<LoadInScenes>.Instance.LoadMission(1, 1, 1);
        var enemy = GameScene.Enemy<EnemyConvoy>(Vector3.zero);
        var convoy = GameScene.Enemy<AllyConvoy>(Vector3.right * 20);
        var ship = GameScene.Enemy<AllyShip>(Vector3.right * 40);
        Frames(1);
        int ally = LayerMask.NameToLayer("Ally");
        Assert.NotNull(enemy.transform.Find("ConvoyTruck(Clone)"));
        Assert.Equal(ally, convoy.transform.Find("ConvoyTruck(Clone)").gameObject.layer);
        Assert.Equal(ally, ship.transform.Find("LightTank(Clone)").gameObject.layer);
        // Encodes each unit as 1 for membership in Enemies plus 2 for Allies. The expected 1, 2, 2
        // means the enemy convoy is only an enemy and both allies are only allies.
        Assert.Equal(new[] { 1, 2, 2 }, new Enemy[] { enemy, convoy, ship }.Select(e => (EventManager.Enemies.Contains(e.transform) ? 1 : 0) + (EventManager.Allies.Contains(e.transform) ? 2 : 0)));
        // With EnemyData cleared on ConvoyTruck, the ally convoy's 75 health and speed 5 must come
        // from its ship data.
        Assert.Equal(75, convoy.GetComponent<Health>().CurrentHealth);
        Assert.Equal(5, convoy.VehicleController.MaxSpeed);
    }

    [Theory]
    [InlineData(true, 15)]
    [InlineData(false, 0)]
    public void EndlessAI_SpawnsOnSetEnemy_AimbotLeadsPlayerOnEasy(bool aimbot, float lead)
    {
        Random.InitState(1);
        var e = Spawn<EndlessAI>(0, new Vector3(150, 0, 0));
        var p = MovingPlayer();
        // EndlessAI spawns with no children and only builds its ship on SetEnemy; the argument 3
        // here yields 300 health.
        Assert.Equal(0, e.transform.childCount);
        e.SetEnemy(TankType.LightTank, 3, aimbot);
        Assert.Equal(300, e.GetComponent<Health>().CurrentHealth);
        e.GetComponent<BehaviorEventListener>().ShipAttack(p);
        // With aimbot on the easiest difficulty the shot leads the player by about 15 units.
        // Without aimbot it aims at the player's current z of 2.
        Assert.InRange(AimZ() - 2 - lead, -3, 3);
    }

    [Theory]
    [InlineData(20, 40, 0.447f, 1, 0)]
    [InlineData(-20, -40, -0.447f, 0, 1)]
    public void EnemyShip_SteersThrottlesAndBrakesByDesiredVelocity(float x, float z, float steer, float throttle, float brake)
    {
        var s = new GameObject("Ship").AddComponent<EnemyShip>();
        s.Navigator = GameScene.Child(s.gameObject, "Agent", Vector3.zero).AddComponent<NavMeshAgent>();
        s.Navigator.SetDestination(new Vector3(x, 0, z));
        Frames(1);
        // 0.447 is the x part of the normalized direction to (20, 0, 40), which is 20 / √2000. A
        // destination behind the ship gives full brake and no throttle instead.
        Assert.Equal(steer, s.shipSteeringInput, 3);
        Assert.Equal(throttle, s.shipThrottleInput, 3);
        Assert.Equal(brake, s.shipBrakeInput, 3);
        Frames(50);
        // After 50 frames the ship must face the destination's x side and have moved toward its z
        // side.
        Assert.Equal(Math.Sign(x), Math.Sign(s.transform.forward.x));
        Assert.Equal(Math.Sign(z), Math.Sign(s.transform.position.z));
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(2, 15)]
    public void EnemyFireable_LeadsPlayerOnHard_ShootsAllyAtItsPosition(int difficulty, float lead)
    {
        Random.InitState(1);
        var listener = Spawn<EnemyTankAI>(difficulty, new Vector3(150, 0, 0)).GetComponent<BehaviorEventListener>();
        var p = MovingPlayer();
        listener.ShipAttack(p);
        Assert.InRange(AimZ() - 2 - lead, -3, 3);
        // Waits 1.2 s before the next attack. An ally target is aimed at directly, around z = 60,
        // with no lead.
        Seconds(1.2f);
        var ally = new GameObject("Ally");
        ally.transform.position = new Vector3(0, 0, 60);
        listener.ShipAttack(ally);
        Assert.InRange(AimZ(), 57, 63);
    }

    [Fact]
    public void EnemyFireable_AimChecksNeedEveryGun()
    {
        var f = Spawn<EnemyTankAI>(0, Vector3.zero).gameObject;
        Frames(1);
        var guns = f.GetComponent<EnemyFireable>();
        var t = new GameObject("Target").transform;
        t.position = new Vector3(0, 3, 100);
        // Right after spawn the guns have not turned, so both checks fail; 20 frames later every
        // gun reports aimed.
        Assert.False(guns.SetGunRotation(Quaternion.identity));
        Assert.False(guns.LockOnTarget(t));
        Frames(20);
        Assert.True(guns.SetGunRotation(Quaternion.identity));
        Assert.True(guns.LockOnTarget(t));
        // The target has no collider yet, so the check fails. Adding a sphere of radius 2 makes it
        // hittable with mask 1.
        Assert.False(guns.CanHitTarget(t, 1));
        t.gameObject.AddComponent<SphereCollider>().radius = 2;
        Assert.True(guns.CanHitTarget(t, 1));
        var m = guns.Guns[1].FirePositions[0].position;
        var wall = new GameObject("Wall");
        // Places a sphere 5 units along the line from the second gun's first fire position toward
        // the target, blocking the shot.
        wall.transform.position = m + (t.position - m).normalized * 5;
        wall.AddComponent<SphereCollider>();
        Assert.False(guns.CanHitTarget(t, 1));
    }
}
