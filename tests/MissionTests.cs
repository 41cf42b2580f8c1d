/*
 * Tests the static mission event hub, the mission status components, the endless-wave handler and
 * the shooting tutorial by raising events and checking what runs or which objects are active.
 * Events and the Skipped flag are static and outlive a test, so tests remove the handlers they add
 * and reset Skipped first. Handlers append one letter to a log string, so one string assertion
 * checks both which handlers ran and their order. Tutorial builds the scene and the tutorial, and
 * Shown turns object visibility into a string of 1s and 0s.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static MissionEvents;

public class MissionTests : SceneTest
{
    /// <summary>
    /// Wraps an action in a UnityEvent so the components' UnityEvent fields can be filled in code.
    /// </summary>
    static UnityEvent Log(System.Action a)
    {
        var e = new UnityEvent();
        e.AddListener(a.Invoke);
        return e;
    }

    [Fact]
    public void Raisers_ReachOwnSubscribers()
    {
        var log = "";
        // Each handler adds its own letter, so a raiser that reached the wrong event would show up
        // as a misplaced letter.
        Event o = () => log += "o", n = () => log += "n", f = () => log += "f", c = () => log += "c", x = () => log += "x";
        GenericDelegate<Mission.MissionData> d = m => log += "d";
        OnObjectiveComplete += o; OnNewObjectiveBegin += n; OnExternalFailMission += f; OnExternalCompleteMission += c; OnClearEnableGameObjectsCondition += x; OnRegisterMissionData += d;
        ObjectiveComplete(); NewObjectiveBegin(); ExternalFailMission(); ExternalCompleteMission(); ClearEnableGameObjectsCondition(); RegisterMissionData(null);
        // These events are static, so the handlers are removed before later tests raise the same
        // events.
        OnObjectiveComplete -= o; OnNewObjectiveBegin -= n; OnExternalFailMission -= f; OnExternalCompleteMission -= c; OnClearEnableGameObjectsCondition -= x; OnRegisterMissionData -= d;
        Assert.Equal("onfcxd", log);
    }

    [Fact]
    public void StatusEvents_MapOutcomesWhileEnabled_SkipCompletesOnlyWithListener()
    {
        // With no MissionEndStatusEvent in the scene yet, skipping must leave Skipped false.
        Skipped = false;
        SkipMission();
        Assert.False(Skipped);
        var go = new GameObject();
        var log = "";
        var end = go.AddComponent<MissionEndStatusEvent>();
        end.OnVictory = Log(() => log += "v");
        end.OnDefeat = Log(() => log += "d");
        end.OnAbort = Log(() => log += "a");
        var status = go.AddComponent<MissionStatusEvent>();
        status.OnStart = Log(() => log += "s");
        // Expected to append "vdas", one letter per outcome in call order.
        MissionComplete(); MissionFail(); AbortMission(); MissionBegin();
        status.enabled = false;
        // The disabled status component adds nothing for MissionBegin, while the still-enabled end
        // component treats the skip as a victory and appends "v".
        MissionBegin(); SkipMission();
        Assert.True(Skipped);
        end.enabled = false;
        MissionComplete(); MissionFail(); AbortMission();
        // Trace: "vdas" from the first round, "v" from the skip, and nothing once end is disabled.
        Assert.Equal("vdasv", log);
    }

    [Fact]
    public void EndlessEventsHandler_SwitchesItsObjectsOnWaveEvents()
    {
        var g = System.Array.ConvertAll(new int[4], i => new GameObject());
        // The two objects to be enabled start hidden and the two to be disabled start shown, so
        // the start state is "0011".
        g[0].SetActive(false);
        g[1].SetActive(false);
        var h = new GameObject().AddComponent<EndlessEventsHandler>();
        (h.EnableOnWaveEnd, h.EnableOnWaveFailed) = (new[] { g[0] }, new[] { g[1] });
        (h.DisableOnWaveClearAnimationFinished, h.DisableOnWaveFailedAnimationFinished) = (new[] { g[2] }, new[] { g[3] });
        EventManager.WaveClear(1);
        Assert.Equal("1011", Shown(g));
        EventManager.WaveFailed(1);
        h.WaveClearedAnimationFinished();
        // The wave failure shows g[1] and the cleared animation hides g[2], giving "1101".
        Assert.Equal("1101", Shown(g));
        h.WaveFailedAnimationFinished();
        Assert.Equal("1100", Shown(g));
        h.enabled = false;
        g[2].SetActive(true);
        // Once disabled, the handler must ignore the event, so the reactivated g[2] stays shown.
        EventManager.WaveClearAnimationFinished();
        Assert.True(g[2].activeSelf);
    }

    static NewShootingTutorial Tutorial(int mission)
    {
        GameScene.Essentials();
        Singleton<LoadInScenes>.Instance.LoadMission(1, mission, 0);
        var go = new GameObject();
        // The object starts inactive so Pages and SkipTutorial are assigned before the component
        // is enabled.
        go.SetActive(false);
        var t = go.AddComponent<NewShootingTutorial>();
        t.Pages = System.Array.ConvertAll(new int[6], i => new GameObject());
        (t.SkipTutorial = new GameObject()).SetActive(false);
        go.SetActive(true);
        // One frame lets the new tutorial run its first update before the assertions.
        Frames(1);
        return t;
    }

    /// <summary>
    /// For example, with only the first of six pages active this returns "100000".
    /// </summary>
    static string Shown(GameObject[] g) => string.Concat(System.Array.ConvertAll(g, o => o.activeSelf ? "1" : "0"));

    [Fact]
    public void ShootingTutorial_WalksSixPagesToCompletion()
    {
        var t = Tutorial(2);
        // Transform.Find returns null for a missing path, so a bad path throws here instead of
        // reading false.
        bool On(string path) => GUIInputController.Instance.transform.Find(path).gameObject.activeSelf;
        int done = 0;
        Event c = () => done++;
        OnExternalCompleteMission += c;
        Assert.Equal("100000", Shown(t.Pages));
        Assert.True(t.SkipTutorial.activeSelf);
        Assert.False(On("MissionObjectives") || On("Status") || On("NewControls/Power-Ups") || On("NewControls/Pauze"));
        Assert.Equal(new[] { 1, 1, 0, 0, 1 }, Singleton<Account>.Instance.SpecialPowerAmounts.Values);
        t.NormalShot();
        // After a normal shot, the tutorial is expected to reach page two after 245 frames and
        // page three after 10 more.
        Frames(245);
        Assert.Equal("010000", Shown(t.Pages));
        Frames(10);
        Assert.Equal("001000", Shown(t.Pages));
        Frames(240);
        Assert.True(On("NewControls/Fire"));
        Frames(10);
        Assert.Equal("000100", Shown(t.Pages));
        Assert.True(!On("NewControls/Fire") && On("NewControls/Power-Ups") && !On("NewControls/Power-Ups/Repair"));
        t.SpecialShot();
        // The special shot brings back Fire and shows Status and Repair while advancing to page
        // five.
        Assert.True(On("NewControls/Fire") && On("Status") && On("NewControls/Power-Ups/Repair"));
        Assert.Equal("000010", Shown(t.Pages));
        t.RepairTank();
        t.NormalShot();
        t.SpecialShot();
        Assert.Equal("000001", Shown(t.Pages));
        // The tutorial must not complete within these frames, only after the further wait and
        // repair.
        Frames(245);
        Assert.Equal(0, done);
        Frames(50);
        t.RepairTank();
        // The counter is removed before the final assertions so it stays off the static event even
        // if they fail.
        OnExternalCompleteMission -= c;
        Assert.Equal("000000", Shown(t.Pages));
        Assert.Equal(1, done);
    }

    [Fact]
    public void ShootingTutorial_SkipCompletesMissionAndStopsSteps()
    {
        var t = Tutorial(2);
        // Skipped is static and is reset so an earlier test cannot satisfy the assertion.
        Skipped = false;
        var log = "";
        new GameObject().AddComponent<MissionEndStatusEvent>().OnVictory = Log(() => log += "v");
        // A victory listener exists, so the skip completes the mission, and the shots that follow
        // must not reopen any page.
        t.SkipMission();
        t.NormalShot();
        t.SpecialShot();
        Assert.True(Skipped);
        Assert.Equal("v", log);
        Assert.Equal("000000", Shown(t.Pages));
    }

    [Fact]
    public void ShootingTutorial_OutsideMission2_ShowsNothing()
    {
        // Loads mission 3 instead of 2.
        var t = Tutorial(3);
        Assert.Equal("000000", Shown(t.Pages));
        Assert.False(t.SkipTutorial.activeSelf);
        // GameObject.Find only returns active objects, so a hidden MissionObjectives would make
        // this throw.
        Assert.True(GameObject.Find("MissionObjectives").activeSelf);
    }
}
