/*
 * Exercises the turret Gun and the health and death components in a stepped scene. MakeGun
 * instantiates the gun prefab under a fresh parent, so its local yaw is the starting angle. The
 * other tests take guns from a spawned player or enemy after one frame. The health tests subscribe
 * to EventManager events and count calls, to check that kill and pickup events fire exactly once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using ZenmerexGames.ShipSystem;

/// <summary>The gun turret, health and death.</summary>
public class GunAndHealthTests : SceneTest
{
    static Gun MakeGun(float startY)
    {
        var ship = new GameObject("Ship");
        return Object.Instantiate(GameScene.GunPrefab("Gun"), Vector3.zero, Quaternion.Euler(0, startY, 0), ship.transform).GetComponent<Gun>();
    }

    [Fact]
    public void PlayerGun_FiresOnCooldownWithMuzzleFlashForOneSecondAndRecoil()
    {
        GameScene.Essentials();
        var player = GameScene.Player(Vector3.zero);
        Frames(1);
        var gun = player.GetComponent<PlayerFireable>().Guns[0];
        var flash = gun.MuzzleFlashes[0];
        var recoil = gun.RecoilObject.transform;
        // The first shot plays the muzzle flash and starts the recoil, which reaches -0.15 after 5
        // frames and -0.3 after 10.
        EventManager.FireInput();
        Assert.True(flash.isPlaying && flash.gameObject.activeSelf);
        Frames(5);
        Assert.Equal(-0.15f, recoil.localPosition.z, 2);
        Frames(5);
        Assert.Equal(-0.3f, recoil.localPosition.z, 2);
        // A second fire input during the cooldown adds no projectile.
        EventManager.FireInput();
        Assert.Single(Object.FindObjectsOfType<Projectile>());
        // The flash stays active for 49 frames after the shot and turns off on the 50th; ten
        // frames later the recoil is back at 0.
        Frames(39);
        Assert.True(flash.gameObject.activeSelf);
        Frames(1);
        Assert.False(flash.gameObject.activeSelf);
        Frames(10);
        Assert.Equal(0, recoil.localPosition.z, 2);
        // The cooldown has passed, so this input fires a second projectile.
        EventManager.FireInput();
        Assert.Equal(2, Object.FindObjectsOfType<Projectile>().Length);
    }

    [Theory]
    [InlineData(90, 100, 100, true)]
    [InlineData(90, 200, 90, false)]
    [InlineData(0, 350, 350, true)]
    [InlineData(0, 20, 20, true)]
    [InlineData(0, 180, 0, false)]
    [InlineData(10, 355, 355, true)]
    [InlineData(350, 10, 10, true)]
    public void Gun_TurnsWithinRotationLimit_OutsideReturnsToStartAndHoldsFire(float startY, float angle, float endY, bool canFire)
    {
        var gun = MakeGun(startY);
        gun.HasRotationLimit = true;
        // Limits the gun to -30 to +30 around its start yaw, wrapping across 360. From a start of
        // 350 it may reach 10 (+20), and from 10 it may reach 355 (-15). Targets of 200 from a
        // start of 90, or 180 from a start of 0, fall outside, so the gun returns to its start and
        // refuses to fire.
        gun.SetRotationLimit(new Vector2(-30, 30));
        Frames(1);
        // Turning away from the start first means that, in the out-of-range rows, returning to the
        // start is a real movement.
        gun.Rotate(startY + 15);
        Seconds(0.5f);
        gun.Rotate(angle);
        Seconds(1);
        Assert.Equal(endY, gun.transform.localEulerAngles.y, 1);
        Assert.Equal(canFire, gun.CanAttack(0));
    }

    [Fact]
    public void CameraPitch_PitchesPlayerBarrelAcrossPitchLimit_NotEnemyGuns()
    {
        GameScene.Essentials();
        var player = GameScene.Player(Vector3.zero);
        var enemy = GameScene.Enemy<EnemyTankAI>(new Vector3(0, 0, 100));
        Frames(1);
        var guns = new[] { player.GetComponent<Fireable>().Guns[0], enemy.GetComponent<Fireable>().Guns[0] };
        // Only the player barrel follows camera pitch: -9 sets 18 degrees and 0 sets 3, while the
        // enemy barrel stays at 0.
        EventManager.CameraPitchChanged(-9);
        Assert.Equal(18, guns[0].Barrel.transform.localEulerAngles.x, 1);
        EventManager.CameraPitchChanged(0);
        Assert.Equal(3, guns[0].Barrel.transform.localEulerAngles.x, 1);
        Assert.Equal(0, guns[1].Barrel.transform.localEulerAngles.x, 1);
        guns[1].gameObject.SetActive(false);
        // Disabling and re-enabling the enemy gun must not make it start following pitch events.
        guns[1].gameObject.SetActive(true);
        EventManager.CameraPitchChanged(-9);
        Assert.Equal(0, guns[1].Barrel.transform.localEulerAngles.x, 1);
    }

    [Fact]
    public void LockOnTarget_TurnsToIt_CanHitTarget_FalseBehindCoverOnMaskedLayer()
    {
        var gun = MakeGun(0);
        var target = new GameObject("Target");
        target.transform.position = new Vector3(50, 1, 0);
        target.AddComponent<SphereCollider>().radius = 2;
        Frames(1);
        // A null target fails, and a fresh target fails until the gun has turned to it; after 1 s
        // the gun faces +x at local yaw 90.
        Assert.False(gun.LockOnTarget(null));
        Assert.False(gun.LockOnTarget(target.transform));
        Seconds(1);
        Assert.Equal(90, gun.transform.localEulerAngles.y, 1);
        Assert.True(gun.LockOnTarget(target.transform));
        // A mask of -1 includes every layer, so the cover sphere on the Water layer blocks the
        // line. Limiting the mask to Default lets the check pass through the cover.
        Assert.True(gun.CanHitTarget(target.transform, -1));
        var cover = new GameObject("Cover");
        cover.transform.position = new Vector3(25, 1, 0);
        cover.AddComponent<SphereCollider>().radius = 2;
        cover.layer = LayerMask.NameToLayer("Water");
        Assert.False(gun.CanHitTarget(target.transform, -1));
        Assert.True(gun.CanHitTarget(target.transform, LayerMask.GetMask("Default")));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EnemyDeath_KillsOnce_DropsPickupIfSet_StopsMovement_PhysicsOffAfter0_3s(bool drop)
    {
        GameScene.Essentials();
        var enemy = GameScene.Enemy<EnemyTankAI>(new Vector3(0, 0, 50));
        var track = enemy.gameObject.AddComponent<TrackMovement>();
        var health = enemy.GetComponent<EnemyHealth>();
        health.DropPickup = drop;
        health.ExplosionParticle = GameScene.Child(enemy.gameObject, "Boom", Vector3.zero).AddComponent<ParticleSystem>();
        health.DamagedModel = GameScene.Child(enemy.gameObject, "Wreck", Vector3.zero);
        health.DamagedModel.SetActive(false);
        Frames(1);
        var col = enemy.GetComponentInChildren<SphereCollider>();
        var killed = new List<Transform>();
        int pickups = 0;
        EventManager.OnEnemyKilled += t => killed.Add(t);
        EventManager.OnDropPickup += p => pickups++;
        // A single 60-point hit is not lethal. The kill event then fires once over the next two
        // hits, and the pickup event fires only when DropPickup is set.
        health.TakeDamage(60);
        Assert.Empty(killed);
        health.TakeDamage(60);
        health.TakeDamage(60);
        Assert.Equal(new[] { enemy.transform }, killed);
        Assert.Equal(drop ? 1 : 0, pickups);
        Assert.DoesNotContain(enemy.transform, EventManager.Enemies);
        Assert.False(enemy.enabled || track.enabled);
        Assert.True(health.ExplosionParticle.isPlaying && health.DamagedModel.activeSelf);
        // The collider is still on at 0.2 s and is off by 0.3 s.
        Seconds(0.2f);
        Assert.True(col.enabled);
        Seconds(0.1f);
        Assert.False(col.enabled);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(2)]
    public void PlayerHealth_ReportsFraction_RevivesWhileEndlessHasRevives_ThenPlayerKilled(int revives)
    {
        GameScene.Essentials();
        var health = GameScene.Player(Vector3.zero).GetComponent<PlayerHealth>();
        if (revives > 0)
        {
            new GameObject("Endless").AddComponent<EndlessManager>().Revives = revives;
        }
        Frames(1);
        var fractions = new List<float>();
        int killed = 0;
        EventManager.OnPlayerHealthChanged += f => fractions.Add(f);
        EventManager.OnPlayerKilled += () => killed++;
        // 125 damage reports 0.75, so maximum health is 500.
        health.TakeDamage(125);
        Assert.Equal(0.75f, fractions[0]);
        // While the EndlessManager still has revives, lethal damage restores full health instead
        // of killing.
        for (int i = 0; i < revives; i++)
        {
            health.TakeDamage(500);
            Assert.Equal(1f, fractions.Last());
        }
        Assert.Equal(0, killed);
        health.TakeDamage(500);
        // Damage after death does not fire the kill event again, and the last reported fraction is
        // 0.
        health.TakeDamage(1);
        Assert.Equal(1, killed);
        Assert.Equal(0f, fractions.Last());
    }

    [Fact]
    public void Death_DoDeathCallsItsCallbackOnce()
    {
        var death = new GameObject("Death").AddComponent<Death>();
        int calls = 0;
        death.DoDeath(() => calls++);
        // A second DoDeath, here with a null callback, runs no callback and does not throw.
        death.DoDeath(null);
        Assert.Equal(1, calls);
    }
}
