/*
 * Checks one smaller game system per test: analytics event text, the audio sequence player,
 * bouncing scale, flags, campaign materials, the dev cheat, the FeedBackInfo builder, gun
 * modifiers, upgrade lookups, behaviour tree helpers and CircleAttack. Load wires up the shared
 * essentials and loads a mission at difficulty 0, which several systems read through the
 * LoadInScenes singleton. Most tests set singleton state first (database, account, mission, active
 * scene), because the components read it when they are added or on their first frame.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Movement;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using WelbeVel.Analytics;
using Xunit;
using static UpgradeSlotType;

public class GameSystemsTests : SceneTest
{
    static void Load(int campaign, int mission)
    {
        GameScene.Essentials();
        Singleton<LoadInScenes>.Instance.LoadMission(campaign, mission, 0);
    }

    [Fact]
    public void Analytics_SendsMappedEvents_MissionOnesOnlyWithLoadInScenes()
    {
        // Sent is shared state, so it is cleared before counting.
        AnalyticsManager.Sent.Clear();
        var a = new GameObject().AddComponent<AnalyticsFacilitator>();
        void Send()
        {
            a.SendDeathEvent(); a.SendVictoryEvent(); a.SendMissionPlayEvent(); a.SendAbortEvent();
        }
        // These sends happen before any mission is loaded and must add nothing; the first power-up
        // event then brings the count to exactly 1.
        Send();
        for (int t = 0; t < 5; t++)
        {
            a.OnPowerUpEvent((SpecialType)t);
            // Only the first three SpecialType values send an event; values 3 and 4 leave the
            // count at 3.
            Assert.Equal(System.Math.Min(t + 1, 3), AnalyticsManager.Sent.Count);
        }
        SceneManager.LoadScene("GUI");
        Load(1, 3);
        // After campaign 1, mission 3 is loaded, SendCurrentScenes reports the played mission.
        // Difficulty 2 then adds a suffix to the death and victory events but not to play or
        // abort.
        a.SendCurrentScenes();
        Send();
        Singleton<LoadInScenes>.Instance.Difficulty = 2;
        Send();
        var m = " at mission / Mission 3";
        var p = "Played Mission / Mission 3";
        // Every sent string is compared after its first seven characters.
        Assert.Equal(new[] { "Powerups / Air raid", "Powerups / Health Packs", "Powerups / Torpedo Missile", "Campaign/Mission Played / Mission3",
            "Death" + m, "Victory" + m, p, "Aborted" + m,
            "Death" + m + " At Difficulty: 2", "Victory" + m + " At Difficulty: 2", p, "Aborted" + m },
            AnalyticsManager.Sent.ConvertAll(e => e.Substring(7)));
    }

    [Fact]
    public void AudioSequence_PlaysListOnLoadAndFadesOutAtMissionEnd()
    {
        GameScene.Essentials();
        var src = new GameObject().AddComponent<AudioSource>();
        var p = src.gameObject.AddComponent<AudioSequencePlayer>();
        // Each clip is 88200 samples at 44100 Hz, so it lasts two seconds.
        var c = System.Array.ConvertAll(new int[3], i => AudioClip.Create("c", 88200, 1, 44100, false));
        p.PlayList = new List<AudioData> { new AudioData { Clip = c[0] }, new AudioData { Clip = c[1], EndFrame = 1 }, new AudioData { Clip = c[2], Loop = true } };
        for (int run = 0; run < 2; run++)
        {
            Singleton<LoadInScenes>.Instance.LoadMission(1, 1, 0);
            if (run == 1)
            {
                // Loaded again while the first entry's timer runs: that timer must not advance.
                Seconds(1);
                Singleton<LoadInScenes>.Instance.LoadMission(1, 1, 0);
            }
            Assert.True(src.clip == c[0] && src.isPlaying && src.volume == 1);
            // The first clip holds for its full two seconds: it is still playing at 1.9 s and has
            // been replaced by the second at 2.1 s.
            Seconds(1.9f);
            Assert.Same(c[0], src.clip);
            Seconds(0.2f);
            Assert.Same(c[1], src.clip);
            // The second entry, which has EndFrame set, gives way within a second to the third,
            // which loops and keeps playing.
            Seconds(1);
            Assert.True(src.clip == c[2] && src.loop);
            Seconds(5);
            Assert.True(src.clip == c[2] && src.isPlaying);
            if (run == 0) MissionEvents.MissionComplete(); else MissionEvents.MissionFail();
            // Either mission end fades the volume out: it is about half after 0.26 s and silent
            // after 0.52 s.
            Seconds(0.26f);
            Assert.InRange(src.volume, 0.4f, 0.5f);
            Seconds(0.26f);
            Assert.Equal(0, src.volume);
        }
    }

    [Fact]
    public void Bouncing_GrowsPerBounceAndEasesBack()
    {
        var b = new GameObject().AddComponent<Bouncing>();
        // Sets the non-public rescaleSpeed to 5 through reflection, so easing back finishes within
        // the 3 s waited below.
        typeof(Bouncing).GetField("rescaleSpeed", (System.Reflection.BindingFlags)36).SetValue(b, 5f);
        // tmpbool starts a bounce on the next frame, giving 1.05. A second Bounce while still
        // scaled reaches 1.09, so growth stacks per bounce.
        b.tmpbool = true;
        Frames(1);
        Assert.Equal(1.05f, b.transform.localScale.x, 4);
        b.Bounce();
        Frames(1);
        Assert.Equal(1.09f, b.transform.localScale.z, 4);
        Seconds(3);
        Assert.True(b.transform.localScale == Vector3.one);
    }

    [Fact]
    public void Flag_ShowsAccountFlagOrDefault()
    {
        var db = GameScene.Essentials();
        var tex = new Texture2D(1, 1);
        db.Flags.Add(new FlagObject { Name = "NL", Texture = tex });
        Singleton<Account>.Instance.CurrentFlag = "NL";
        var r = new GameObject().AddComponent<SkinnedMeshRenderer>();
        r.sharedMaterial = new Material((Shader)null);
        var f = r.gameObject.AddComponent<Flag>();
        f.Default = new Texture2D(2, 2);
        // The flag is applied as soon as the component is added, before Default is even set, using
        // the account's current flag.
        Assert.Same(tex, r.material.mainTexture);
        Singleton<Account>.Instance.CurrentFlag = "Default";
        f.SetFlag();
        // With the account flag set to "Default", SetFlag shows the component's Default texture.
        Assert.Same(f.Default, r.material.mainTexture);
    }

    [Theory]
    [InlineData(1, "", 2)]
    [InlineData(2, "", 0)]
    [InlineData(3, "", 1)]
    [InlineData(4, "", 2)]
    [InlineData(7, "", 0)]
    [InlineData(-1, "", -1)]
    [InlineData(1, "GUI", 0)]
    public void VariableMaterials_PickMaterialByCampaign(int campaign, string activeScene, int index)
    {
        // Loading the active scene first lets the GUI row show that the active scene changes the
        // pick: it gets 0 where the same campaign otherwise gets 2.
        SceneManager.LoadScene(activeScene);
        Load(campaign, 1);
        var m = System.Array.ConvertAll(new int[4], i => new Material((Shader)null));
        var r = new GameObject().AddComponent<MeshRenderer>();
        r.sharedMaterial = m[3];
        var v = r.gameObject.AddComponent<VariableMaterials>();
        (v.Materials, v.Renderers) = (m, new Renderer[] { r });
        Frames(1);
        // A negative index in the data means no swap, so the renderer keeps its original m[3].
        Assert.Same(m[index < 0 ? 3 : index], r.sharedMaterial);
    }

    [Fact]
    public void DevTestCheat_AddsCurrencyAndUnlocksNormalDifficulties()
    {
        GameScene.Essentials();
        var cheat = new GameObject().AddComponent<DevTestCheat>();
        // CompletedAllLevels needs a LevelManager in the scene; without one it throws.
        Assert.Throws<System.NullReferenceException>(() => cheat.CompletedAllLevels());
        new GameObject("SceneManager").AddComponent<LevelManager>();
        cheat.AddHardCurrency();
        cheat.AddHardCurrency();
        cheat.CompletedAllLevels();
        // The two AddHardCurrency calls together bring the account to 20000.
        Assert.Equal(20000, Singleton<Account>.Instance.HardCurrency);
        Assert.Equal(24, PlayerPrefs.GetInt("completedLevel"));
        // Split yields one more piece than there are separators, so 26 pieces means 25 difficulty
        // entries stored as Normal.
        Assert.Equal(26, PlayerPrefs.GetString("DifficultyUnlocked").Split("<int>" + (int)DifficultyLevel.Normal + "</int>").Length);
    }

    [Fact]
    public void FeedBackInfo_ChainsSettersSignsCurveAndAccumulatesCallbacks()
    {
        var f = new FeedBackInfo();
        Assert.Equal(-200, f.CurveOffsetX);
        int n = 0;
        System.Action a = () => n++;
        // Every setter returns the same instance, which is what lets the calls chain.
        Assert.Same(f, f.setType(FeedBackInfo.FeedBackType.Gold).setAmount(5).setSpread(1).setSpeed(2).setLimitFeedback(true).setLimitAmount(3)
            .setTimeBetweenDeploy(4).setStartPosition(Vector3.up).setCurveOffsetY(6).setCurveRight().setCurveOffsetX(50)
            .addOnDeployCallback(a).addOnDeployCallback(a).addOnTravelCallback(o => n += 10).addOnArriveCallback(o => n += 100));
        Assert.Equal(50, f.CurveOffsetX);
        // setCurveLeft turns the offset of 50 into -50.
        Assert.Equal(-50, f.setCurveLeft().CurveOffsetX);
        f.OnDeploy(); f.OnTravel(null); f.OnArrive(null);
        // Callbacks accumulate rather than replace: two deploy callbacks add 1 each, travel adds
        // 10 and arrive adds 100, so 2 + 10 + 100 = 112.
        Assert.Equal(112, n);
    }

    [Fact]
    public void GunModifiers_ScalePlayerGunsBySlotElseOne()
    {
        var ship = (PlayerShipData)GameScene.Essentials().GetShip("PlayerShip").ShipData;
        ship.GunModifiers = new[] { new GunSlotTypeModifier { SlotType = SlotType.MainGunsA1, Damage = 1.2f } };
        var player = GameScene.Player(Vector3.zero);
        Frames(1);
        // Only the MainGunsA1 gun is scaled, 20 × 1.2 = 24; the other gun keeps 20 with a modifier
        // of one.
        Assert.Equal(new[] { 24f, 20f }, System.Array.ConvertAll(player.GetComponents<PlayerFireable>(), g => g.Damage));
        ship.GunModifiers = null;
        // With the modifier array null, GetGunModifiers throws ArgumentNullException.
        Assert.Throws<System.ArgumentNullException>(() => ship.GetGunModifiers(SlotType.MainGunsA1));
    }

    [Fact]
    public void UpgradeLevelsAndStats_ReadTheirSlot()
    {
        var d = ScriptableObject.CreateInstance<PlayerShipData>();
        (d.PrimaryGunLvlMin, d.PrimaryGunLvlMax, d.AutomaticGunLvlMin, d.AutomaticGunLvlMax) = (0.1f, 0.2f, 0.3f, 0.4f);
        (d.ArmorLvlMin, d.ArmorLvlMax, d.SpeedLvlMin, d.SpeedLvlMax) = (0.5f, 0.6f, 0.7f, 0.8f);
        for (int i = 0; i < 8; i++)
        {
            // i / 2 picks the slot and an odd i asks for the maximum. For example, i = 5 is slot 2
            // with max, expecting 0.6, the ArmorLvlMax set above.
            Assert.Equal(0.1f * (i + 1), d.GetUpgradeLevel((UpgradeSlotType)(i / 2), i % 2 == 1), 5);
        }
        // A slot value outside the four level pairs returns 0.
        Assert.Equal(0, d.GetUpgradeLevel((UpgradeSlotType)9, true));
        var s = new ShipStats();
        Assert.Null(s.GetUpgrade(Armor));
        var first = new UpgradeSlotInfo { SlotType = Armor };
        s.Upgrades.AddRange(new[] { new UpgradeSlotInfo { SlotType = Speed }, first, new UpgradeSlotInfo { SlotType = Armor } });
        // With two Armor entries, the first one in list order is returned.
        Assert.Same(first, s.GetUpgrade(Armor));
        s.Upgrades = null;
        // A null Upgrades list gives null rather than throwing.
        Assert.Null(s.GetUpgrade(Armor));
    }

    [Fact]
    public void TreeHelpers_SetSelfAndCarryVariablesThroughTheTree()
    {
        var tank = new GameObject();
        tank.AddComponent<EnemyHealth>();
        // TankTree sets the tree's Self variable to the tank it is built for.
        var tree = GameScene.TankTree(tank, new GameObject());
        Assert.Same(tank, tree.GetVariable("Self").GetValue());
        var go = new GameObject();
        go.SetActive(false);
        var t = go.AddComponent<BehaviorTree>();
        go.AddComponent<BehaviorHelper>().RootGameObject = tank;
        var wanderer = new BehaviorTreeWanderer { Target = tank, Speed = 5 };
        var reference = new BehaviorTreeTank();
        t.RootTask = new Sequence { Children = { reference, wanderer } };
        // Once the object is activated, Self points at the RootGameObject, the wanderer keeps its
        // assigned values, and targetTag and Targets are filled in.
        go.SetActive(true);
        Assert.Same(tank, t.GetVariable("Self").GetValue());
        Assert.True(wanderer.Target.Value == tank && wanderer.Speed.Value == 5 && wanderer.targetTag != null && reference.Targets != null);
        Frames(1);
        Assert.Equal(TaskStatus.Success, t.ExecutionStatus);
    }

    [Fact]
    public void CircleAttack_CirclesTargetAndMovesOnWhenDamaged()
    {
        Random.InitState(1);
        GameScene.Essentials();
        var target = new GameObject();
        target.transform.position = new Vector3(50, 0, 0);
        var enemy = GameScene.Enemy<EnemyTankAI>(new Vector3(0, 0, 100));
        ((CircleAttack)GameScene.TankTree(enemy.gameObject, target).RootTask).NewPositionOnDamage = true;
        var agent = enemy.GetComponent<NavMeshAgent>();
        // With the target at (50, 0, 0) and the enemy at (0, 0, 100), the first destination (20,
        // 0, 0) lies 30 units from the target.
        Frames(2);
        var first = agent.destination;
        Assert.True(first == new Vector3(20, 0, 0));
        Frames(5);
        Assert.Equal(first, agent.destination);
        // With NewPositionOnDamage set, one point of damage picks a new destination on the next
        // frame.
        enemy.GetComponent<Health>().TakeDamage(1);
        Frames(1);
        Assert.NotEqual(first, agent.destination);
        var seen = new HashSet<Vector3>();
        for (int i = 0; i < 2500; i++)
        {
            Frames(1);
            seen.Add(agent.destination);
            // Over 2500 frames every destination must stay 30 units from the target, and more than
            // five distinct destinations must appear.
            Assert.Equal(30, Vector3.Distance(agent.destination, target.transform.position), 3);
        }
        Assert.True(seen.Count > 5);
    }

    [Fact]
    public void CircleAttack_OnInterval_WithoutHealth_MovesOnlyOnIntervalWhileTargetMoves()
    {
        Random.InitState(1);
        var target = new GameObject();
        var agent = new GameObject();
        agent.transform.position = new Vector3(0, 0, 100);
        ((CircleAttack)GameScene.TankTree(agent, target).RootTask).CircleOnInterval = true;
        var nav = agent.GetComponent<NavMeshAgent>();
        var destinations = new List<Vector3>();
        // The target drifts 0.2 units per frame, and only changes between consecutive destinations
        // are recorded. With CircleOnInterval and no Health component, exactly four distinct
        // destinations must appear over 900 frames despite the movement.
        for (int i = 0; i < 900; i++)
        {
            target.transform.position += new Vector3(0.2f, 0, 0);
            Frames(1);
            if (destinations.Count == 0 || destinations[^1] != nav.destination)
            {
                destinations.Add(nav.destination);
            }
        }
        Assert.Equal(4, destinations.Count);
    }
}
