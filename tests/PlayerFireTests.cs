/*
 * Checks the player's weapons by raising EventManager events, running frames or seconds, and
 * reading health, damage, projectile and transform values. Spawn and the inline setups build the
 * essentials and a player, then run at least one frame before firing. Index 0 of the player's
 * PlayerFireable components is the camera-controlled gun set and index 1 is the self-aiming one.
 * The 20-point drops in target health match the main guns' base Damage of 20 read in the pickup
 * test, and specials and pickups are checked as multiples of it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The player's guns, the ground turret and the specials.</summary>
public class PlayerFireTests : SceneTest
{
    /// <summary>
    /// Runs one frame so the player's components are set up before a test reads or drives them.
    /// </summary>
    static PlayerFireable[] Spawn()
    {
        GameScene.Essentials();
        var player = GameScene.Player(Vector3.zero);
        Frames(1);
        return player.GetComponents<PlayerFireable>();
    }

    [Fact]
    public void FireInput_ShootsTargetAndRaisesGunsFiredWithFireRate()
    {
        GameScene.Essentials();
        var player = GameScene.Player(Vector3.zero);
        var enemy = GameScene.Enemy<EnemyTankAI>(new Vector3(0, 0, 300));
        Frames(2);
        float rate = 0;
        // Records the fire rate passed with the guns-fired event.
        EventManager.OnGunsFired += r => rate = r;
        EventManager.TargetChanged(enemy.transform);
        EventManager.FireInput();
        Assert.Equal(0.5f, rate);
        Seconds(2.5f);
        // A single hit takes the target from 100 to 80 health.
        Assert.Equal(80, enemy.GetComponent<Health>().CurrentHealth);
        var main = player.GetComponent<PlayerFireable>();
        main.enabled = false;
        // Disabling and re-enabling the main guns must leave them listening for fire input, so a
        // second shot lowers health to 60.
        main.enabled = true;
        EventManager.FireInput();
        Seconds(2.5f);
        Assert.Equal(60, enemy.GetComponent<Health>().CurrentHealth);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void FireInput_NoTarget_FiresAtPointerRayHitOnFireLayer_Else1000Along(bool onFireLayer)
    {
        var main = Spawn()[0];
        var hit = new GameObject("Hit").AddComponent<Health>();
        hit.transform.position = new Vector3(0, 20, 200);
        hit.gameObject.AddComponent<SphereCollider>().radius = 1;
        // Only the Enemy layer is in FireLayer, so a Default-layer target is passed by the pointer
        // ray.
        hit.gameObject.layer = LayerMask.NameToLayer(onFireLayer ? "Enemy" : "Default");
        var far = new GameObject("Far").AddComponent<Health>();
        far.transform.position = new Vector3(0, 0, 1000);
        main.FireLayer = LayerMask.GetMask("Enemy");
        // Screen centre, so the ray runs along the camera's forward direction.
        EventManager.TargettingPositionChanged(new Vector2(960, 540));
        EventManager.FireInput();
        // Seven seconds gives a shot time to reach the far object at distance 1000.
        Seconds(7);
        // A hit on the near target leaves the far one untouched, and a miss does the reverse.
        Assert.Equal(onFireLayer ? 80 : 100, hit.CurrentHealth);
        Assert.Equal(onFireLayer ? 100 : 80, far.CurrentHealth);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void FireInput_LeadsMovingTankOnlyOnNormal(int difficulty, bool led)
    {
        GameScene.Essentials().GetComponent<LoadInScenes>().Difficulty = difficulty;
        GameScene.Player(Vector3.zero);
        var enemy = GameScene.Enemy<EnemyTankAI>(new Vector3(0, 0, 300));
        // A 90-degree yaw points the tank along +x.
        enemy.transform.rotation = Quaternion.Euler(0, 90, 0);
        var mark = new GameObject("Mark").AddComponent<Health>();
        // Six frames at 0.2 units per frame give the tank a measurable speed along +x.
        for (int i = 0; i < 6; i++)
        {
            enemy.transform.position += enemy.transform.forward * 0.2f;
            Engine.RunFrame();
        }
        // The mark sits 30 units ahead of the tank, so only a shot that leads the target reaches
        // it.
        mark.transform.position = enemy.transform.position + new Vector3(30, 0, 0);
        EventManager.TargetChanged(enemy.transform);
        EventManager.FireInput();
        Seconds(2.5f);
        Assert.Equal(led ? 80 : 100, mark.CurrentHealth);
    }

    [Fact]
    public void UncontrolledGun_FiresByItselfAtEnemyWithin250_WithoutGunsFired()
    {
        GameScene.Essentials();
        GameScene.Player(Vector3.zero);
        var enemy = GameScene.Enemy<EnemyTankAI>(new Vector3(260, 0, 0));
        int fired = 0;
        EventManager.OnGunsFired += r => fired++;
        // At 260 units the tank is out of range, so no projectile may exist after a second.
        Seconds(1);
        Assert.Empty(Object.FindObjectsOfType<Projectile>());
        enemy.transform.position = new Vector3(200, 0, 0);
        Seconds(1.5f);
        // The self-firing gun must not raise the guns-fired event, yet it still hits once for 20.
        Assert.Equal(0, fired);
        Assert.Equal(80, enemy.GetComponent<Health>().CurrentHealth);
    }

    [Fact]
    public void CameraYaw_TurnsOnlyControllableGunsRelativeToShip()
    {
        GameScene.Essentials();
        var player = GameScene.Player(Vector3.zero);
        player.transform.rotation = Quaternion.Euler(0, 30, 0);
        Frames(1);
        var f = player.GetComponents<PlayerFireable>();
        EventManager.CameraYawChanged(150);
        Seconds(1);
        // A camera yaw of 150 on a ship yawed 30 gives a local gun yaw of 150 - 30 = 120.
        Assert.Equal(120, f[0].Guns[0].transform.localEulerAngles.y, 1);
        // The self-aiming gun keeps its own local yaw of 90 and does not follow the camera.
        Assert.Equal(90, f[1].Guns[0].transform.localEulerAngles.y, 1);
    }

    [Fact]
    public void DamageIncreasePickup_AddsDamageTimesValueFor10Seconds()
    {
        var f = Spawn();
        EventManager.Pickup(PickupType.DamageIncrease, 0.5f);
        Seconds(9.9f);
        // Damage is 20 + 20 × 0.5 = 30 on both gun sets while the pickup lasts.
        Assert.Equal(30, f[0].Damage);
        Assert.Equal(30, f[1].Damage);
        Seconds(0.2f);
        // After 10.1 seconds the boost has expired and damage is back to 20.
        Assert.Equal(20, f[0].Damage);
    }

    [Fact]
    public void GroundFireable_DetectsInRangeSphereOnPlayerTriggersAndFires()
    {
        GameScene.Essentials();
        var turret = new GameObject("Turret").AddComponent<GroundFireable>();
        // The turret's shots take 30 health each and its detection sphere gets a radius of 100, as
        // the assertions below show.
        turret.Initialize(GameScene.Shell, 30, 1, 100);
        turret.Guns.Add(Object.Instantiate(GameScene.GunPrefab("Gun"), Vector3.zero, Quaternion.identity, turret.transform).GetComponent<Gun>());
        var enemy = new GameObject("Enemy").AddComponent<Health>();
        enemy.transform.position = new Vector3(0, 0, 110);
        EventManager.RegisterEnemy(enemy.transform);
        Seconds(1);
        var sphere = turret.GetComponentInChildren<EnemyDetection>().GetComponent<SphereCollider>();
        Assert.True(sphere.isTrigger);
        Assert.Equal(100, sphere.radius);
        Assert.Equal(LayerMask.NameToLayer("PlayerTriggers"), sphere.gameObject.layer);
        // The enemy at 110 is outside the 100 radius, so nothing has fired yet.
        Assert.Empty(Object.FindObjectsOfType<Projectile>());
        enemy.transform.position = new Vector3(0, 0, 90);
        Seconds(1);
        // Once inside the sphere the enemy takes one 30-point hit: 100 → 70.
        Assert.Equal(70, enemy.CurrentHealth);
        turret.gameObject.SetActive(false);
        turret.gameObject.SetActive(true);
        Seconds(1);
        // After the turret is deactivated and reactivated it still detects and fires, taking the
        // enemy down to 40.
        Assert.Equal(40, enemy.CurrentHealth);
    }

    [Fact]
    public void Specials_TorpedoSpreadOfThree750AheadOfPitchedCamera_At1_5xMainDamage_MissileAt1x()
    {
        var db = GameScene.Essentials();
        // The missile component goes on the ship prefab before the player is spawned so the player
        // instance has it.
        var missile = GameScene.Child(db.GetShip("PlayerShip").Prefab, "Missile", Vector3.zero).AddComponent<SpecialFireable>();
        missile.SpecialPowerType = SpecialType.Missile;
        GameScene.Player(Vector3.zero);
        Camera.main.transform.rotation = Quaternion.Euler(15, 0, 0);
        Frames(1);
        // Missile damage equals the main guns' 20, and the airstrike reports 100.
        Assert.Equal(20, EventManager.RequestSpecialDamage(SpecialType.Missile));
        Assert.Equal(100, EventManager.RequestSpecialDamage(SpecialType.Airstrike));
        EventManager.SpecialUsed(SpecialType.Torpedo, 1);
        var shots = Object.FindObjectsOfType<Projectile>();
        Assert.Equal(3, shots.Length);
        // Each torpedo carries 1.5 × 20 = 30 damage.
        Assert.All(shots, p => Assert.Equal(30, p.Damage));
        Assert.All(shots, p => Assert.Equal(LayerMask.NameToLayer("SpecialPower"), p.gameObject.layer));
        Seconds(1);
        var xs = shots.Select(p => p.transform.position.x).OrderBy(x => x).ToArray();
        // After one second the three torpedoes are spread at x ≈ -10, 0 and 10.
        Assert.Equal(-10, xs[0], 0);
        Assert.Equal(0, xs[1], 1);
        Assert.Equal(10, xs[2], 0);
        Seconds(3.9f);
        // The torpedoes still exist at 4.9 seconds and are gone by 5.1.
        Assert.Equal(3, Object.FindObjectsOfType<Projectile>().Length);
        Seconds(0.2f);
        Assert.Empty(Object.FindObjectsOfType<Projectile>());
    }

    [Fact]
    public void Flamethrower_Burns10sAimedAtPointer_UseWhileBurningRefunded()
    {
        GameScene.Essentials();
        var gun = Object.Instantiate(GameScene.GunPrefab("Gun"));
        gun.AddComponent<FlamethrowerFire>();
        var flame = gun.GetComponentsInChildren<ParticleSystem>().First(p => p.name == "Flame(Clone)");
        var charges = Singleton<Account>.Instance.SpecialPowerAmounts;
        Frames(1);
        EventManager.TargettingPositionChanged(new Vector2(1920, 540));
        EventManager.SpecialUsed(SpecialType.Flamethrower, 1);
        // Two uses in a row leave the flamethrower count at 1, because a use while the flame is
        // already burning is refunded.
        EventManager.SpecialUsed(SpecialType.Flamethrower, 1);
        Assert.Equal(1, charges[SpecialType.Flamethrower]);
        Frames(1);
        Assert.True(flame.isPlaying);
        // The flame must point within one degree of the ray through the screen point passed to
        // TargettingPositionChanged.
        Assert.True(Vector3.Angle(flame.transform.forward, Camera.main.ScreenPointToRay(new Vector3(1920, 540)).direction) < 1);
        Seconds(9.9f);
        Assert.True(flame.isPlaying);
        Seconds(0.2f);
        Assert.False(flame.isPlaying);
        // A use after the flame has stopped lights it again and leaves the count at 1.
        EventManager.SpecialUsed(SpecialType.Flamethrower, 1);
        Assert.True(flame.isPlaying);
        Assert.Equal(1, charges[SpecialType.Flamethrower]);
    }

    [Fact]
    public void RepairSpecial_RestoresHealthAndPlaysSoundThroughAudioManager()
    {
        GameScene.Essentials();
        var health = GameScene.Player(Vector3.zero).GetComponent<PlayerHealth>();
        health.RepairSound = AudioClip.Create("Repair", 1, 1, 1, false);
        Frames(1);
        health.TakeDamage(300);
        // An airstrike must not repair, so health stays at 500 - 300 = 200.
        EventManager.SpecialUsed(SpecialType.Airstrike, 1);
        Assert.Equal(200, health.CurrentHealth);
        EventManager.SpecialUsed(SpecialType.Repair, 1);
        Assert.Equal(500, health.CurrentHealth);
        // The repair clip must play as a one-shot on the audio manager's AudioSource.
        Assert.Contains(health.RepairSound, Singleton<WelbeVel.Audio.AudioManager>.Instance.GetComponent<AudioSource>().PlayedOneShots);
    }

    [Fact]
    public void PowerUpsEvent_InvokesOnUseAndOnClickOnlyForPositiveAmount()
    {
        var events = new GameObject("PowerUps").AddComponent<PowerUpsEvent>();
        events.OnUse = new PowerUpsEvent.SpecialUnityEvent();
        events.OnClick = new PowerUpsEvent.SpecialUnityEvent();
        var got = new List<string>();
        events.OnUse.AddListener(t => got.Add("use " + t));
        events.OnClick.AddListener(t => got.Add("click " + t));
        // Amounts of 0 and -1 must not invoke either event, so only the positive use and click are
        // recorded, in order.
        EventManager.SpecialUsed(SpecialType.Repair, 0);
        EventManager.SpecialClick(SpecialType.Repair, -1);
        EventManager.SpecialUsed(SpecialType.Missile, 2);
        EventManager.SpecialClick(SpecialType.Torpedo, 1);
        Assert.Equal(new[] { "use Missile", "click Torpedo" }, got);
    }
}
