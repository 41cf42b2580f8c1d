/*
 * Drives aircraft behaviour in a live scene. Each test builds a craft with an AirCraftController,
 * attaches one behaviour tree task or weapon component, steps frames or seconds through SceneTest,
 * and then checks heading, throttle, projectile counts or task status. At, Tree and Craft assemble
 * these objects. Bombs counts every Projectile in the scene, so its counts only mean something
 * when no other projectiles exist. Weapon tests call GameScene.Essentials first to get the bomb
 * prefab and the other shared setup.
 */
using System;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Aircraft flight, its weapon tasks, BombDrop and HomingMissileDrop.
public class AircraftTests : SceneTest
{
    /// <summary>
    /// Creates a bare named GameObject and returns its transform, which the tests use as a target
    /// position.
    /// </summary>
    static Transform At(string name, Vector3 position)
    {
        var t = new GameObject(name).transform;
        t.position = position;
        return t;
    }

    static BehaviorTree Tree(GameObject go, Task root)
    {
        var tree = go.AddComponent<BehaviorTree>();
        tree.RootTask = root;
        return tree;
    }

    /// <summary>
    /// Places a craft at the origin facing the given yaw in degrees, with an AirCraftController but
    /// no tree; each test adds its own tree.
    /// </summary>
    static GameObject Craft(float yaw = 0)
    {
        var go = At("Craft", Vector3.zero).gameObject;
        go.transform.rotation = Quaternion.Euler(0, yaw, 0);
        go.AddComponent<AirCraftController>();
        return go;
    }

    static int Bombs() => Object.FindObjectsOfType<Projectile>().Length;

    [Theory]
    [InlineData(200, 0, 1)]
    [InlineData(-200, 0, -1)]
    [InlineData(0, 200, 0)]
    public void Aircraft_BanksTowardTargetAtMaxThrottle(float x, float z, int side)
    {
        GameScene.Essentials();
        var a = GameScene.Aircraft(new Vector3(0, 30, 0), At("Target", new Vector3(x, 30, z)));
        Frames(50);
        // Rounding forward.x to three places lets the straight-ahead row (target on +z) count as
        // sign 0 despite tiny float drift. 0.7 is the throttle these tests expect at full power.
        Assert.Equal(side, Math.Sign(Math.Round(a.transform.forward.x, 3)));
        Assert.Equal(0.7f, a.GetComponent<AirCraftController>().Throttle);
    }

    [Theory]
    [InlineData(false, 0.4f)]
    [InlineData(true, 0.7f)]
    public void Throttle_NearTargetSlowsToMinUnlessForced(bool force, float throttle)
    {
        var a = Craft();
        // The target is 20 units ahead, inside the 60-unit deceleration distance, so throttle
        // drops to 0.4 unless ForceThrottle keeps it at 0.7.
        Tree(a, new Throttle { Target = At("Target", new Vector3(0, 0, 20)), DistanceToDeAccelerate = 60, ForceThrottle = force });
        Frames(10);
        Assert.Equal(throttle, a.GetComponent<AirCraftController>().Throttle);
    }

    [Fact]
    public void ReleaseTurn_FliesStraight_TurnUp_Climbs45DegreesOver5Seconds()
    {
        var a = Craft();
        var tree = Tree(a, new TurnToTarget { Target = At("Target", new Vector3(200, 0, 0)) });
        Frames(50);
        // Swapping RootTask mid-run replaces the turning task, and the heading captured afterwards
        // must then stay fixed.
        tree.RootTask = new ReleaseTurn();
        Frames(50);
        var f = a.transform.forward;
        Assert.True(f.x > 0.05f);
        Frames(50);
        Assert.True(Vector3.Angle(f, a.transform.forward) < 0.01f);
        tree.RootTask = new TurnUp();
        // TurnUp pitches at about 9 degrees per second, reaching 22.5 degrees after 2.5 s. It
        // stops at 45, so after 5.5 s the angle is still 45 and forward.y is near sin 45° ≈ 0.707.
        Seconds(2.5f);
        Assert.InRange(Vector3.Angle(f, a.transform.forward), 21.5f, 23.5f);
        Seconds(3);
        Assert.InRange(Vector3.Angle(f, a.transform.forward), 44.9f, 45.1f);
        Assert.True(a.transform.forward.y > 0.7f);
    }

    [Fact]
    public void Aircraft_AtYaw90_HoldsYawWhenReleased_TurnsTowardTargetSide()
    {
        var a = Craft(90);
        var tree = Tree(a, new ReleaseTurn());
        Frames(50);
        Assert.Equal(90, a.transform.eulerAngles.y, 1);
        // The target lies 1000 units away on a bearing of 130 degrees. After 100 frames the yaw
        // must have moved from 90 toward it without passing 130.
        tree.RootTask = new TurnToTarget { Target = At("Target", a.transform.position + Quaternion.Euler(0, 130, 0) * Vector3.forward * 1000) };
        Frames(100);
        Assert.InRange(a.transform.eulerAngles.y, 110, 130);
    }

    [Fact]
    public void Aircraft_DropsBombOnceHorizontallyWithinRange()
    {
        GameScene.Essentials();
        // The craft is 42 units from the target horizontally and 100 above it; the bomb must
        // appear on the second frame, not the first.
        var a = GameScene.Aircraft(new Vector3(0, 100, -42), At("Target", Vector3.zero));
        Frames(1);
        Assert.Equal(0, Bombs());
        Frames(1);
        Assert.Equal(1, Bombs());
        Assert.True(a.GetComponent<BombDrop>().IsFiring);
    }

    [Fact]
    public void AircraftTasks_FailWithoutTarget_WithinRangeCountsHeightUnlessDiscardY()
    {
        // All four tasks must fail. The first three have no Target. The last target is 30 up and
        // 30 ahead, so its full distance is √1800 ≈ 42.4, beyond 40, although the horizontal 30
        // alone would pass.
        var tasks = new Task[] { new TurnToTarget(), new Throttle(), new WithinRange { Distance = 100 }, new WithinRange { Target = At("Target", new Vector3(0, 30, 30)), Distance = 40 } };
        var trees = tasks.Select(t => Tree(Craft(), t)).ToArray();
        Frames(1);
        Assert.All(trees, t => Assert.Equal(TaskStatus.Failure, t.ExecutionStatus));
    }

    [Fact]
    public void AirCraftFire_FailsWithoutFireLoad_IsFiringFollowsBurst()
    {
        GameScene.Essentials();
        // This object has no BombDrop or other fire component, so AirCraftFire has nothing to fire
        // and fails.
        var bare = Tree(new GameObject("Bare"), new AirCraftFire());
        var b = At("Bomber", Vector3.up * 100).gameObject;
        b.AddComponent<BombDrop>().Bomb = GameScene.Bomb;
        var seq = new Sequence();
        seq.Children.Add(new AirCraftFire());
        seq.Children.Add(new IsFiring());
        var tree = Tree(b, seq);
        // Restarting lets the sequence run again. Three seconds later it reports Failure, because
        // IsFiring no longer holds.
        tree.RestartWhenComplete = true;
        Frames(1);
        Assert.Equal(TaskStatus.Failure, bare.ExecutionStatus);
        Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
        Seconds(3);
        Assert.Equal(TaskStatus.Failure, tree.ExecutionStatus);
    }

    [Fact]
    public void BombDrop_DropsAmountBombsAlongForwardThenReloads()
    {
        GameScene.Essentials();
        var go = At("Bomber", Vector3.up * 200).gameObject;
        go.transform.rotation = Quaternion.Euler(0, 90, 0);
        var d = go.AddComponent<BombDrop>();
        d.Bomb = GameScene.Bomb;
        d.Amount = 3;
        d.ReloadTime = 2;
        // The first Use starts a three-bomb burst. The Use 24 frames later adds nothing. The
        // second bomb appears the frame after, the third within 1.5 s, and then IsFiring clears.
        d.Use(null);
        Frames(24);
        d.Use(null);
        Assert.Equal(1, Bombs());
        Frames(1);
        Assert.Equal(2, Bombs());
        Seconds(1.5f);
        Assert.Equal(3, Bombs());
        Assert.False(d.IsFiring);
        // At yaw 90 forward is +x, so the horizontal part of every bomb's Direction must be (10,
        // 0, 0).
        Assert.All(Object.FindObjectsOfType<Projectile>(), p => Assert.True(Vector3.Scale(p.Direction, new Vector3(1, 0, 1)) == new Vector3(10, 0, 0)));
        d.Use(null);
        // A Use 1.4 s after the burst drops nothing; a Use six frames later drops the fourth bomb.
        Seconds(1.4f);
        d.Use(null);
        Assert.Equal(3, Bombs());
        Frames(6);
        d.Use(null);
        Assert.Equal(4, Bombs());
    }

    [Fact]
    public void HomingMissileDrop_FiresAirstrikeMissilePerUseThatFollowsTarget()
    {
        GameScene.Essentials();
        GameScene.Player(Vector3.zero);
        Frames(1);
        var t = At("Target", new Vector3(0, 0, 200));
        var h = t.gameObject.AddComponent<Health>();
        h.StartHealth = 1000;
        h.ResetHealth();
        var d = At("Drone", Vector3.up * 50).gameObject.AddComponent<HomingMissileDrop>();
        d.ReloadTime = 1;
        // Two Use calls in a row still spawn a single HomingAirstrike, and IsFiring is already
        // false right after firing.
        d.Use(t);
        d.Use(t);
        Assert.Single(Object.FindObjectsOfType<HomingAirstrike>());
        Assert.False(d.IsFiring);
        // Moving the target after launch checks that the missile follows it; the hit must take 100
        // of the 1000 health.
        t.position = new Vector3(100, 0, 200);
        Seconds(2);
        Assert.Equal(900, h.CurrentHealth);
        // The 1 s reload has passed, so this Use fires again, and exactly one HomingAirstrike is
        // in the scene.
        d.Use(t);
        Assert.Single(Object.FindObjectsOfType<HomingAirstrike>());
    }
}
