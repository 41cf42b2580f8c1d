/*
 * Turns game events into AnalyticsManager events. Mission events read the current mission and
 * difficulty from the LoadInScenes singleton and send nothing while it is missing. Power-up events
 * map a SpecialType to a fixed label. SendCurrentScenes reports each loaded scene whose name is
 * not in ignoreScenes.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.Analytics;
using UnityEngine.SceneManagement;
using System.Linq;


public class AnalyticsFacilitator : MonoBehaviour {


    /// <summary>
    /// Scene names that SendCurrentScenes never reports.
    /// </summary>
    static readonly string[] ignoreScenes = new string[]{"StartUpScene", "GUI", "Essentials", "VictoryAnimation"};

 
    public void SendCurrentShipUsage()
    {
    }

    public void SendDeathEvent()
    {
        if (Singleton<LoadInScenes>.Instance != null)
        {
            string s = string.Empty;
            // The difficulty suffix appears only above 0. Mission 3 at difficulty 2 gives "Mission
            // 3 At Difficulty: 2", and at difficulty 0 it gives just "Mission 3".
            if (Singleton<LoadInScenes>.Instance.Difficulty > 0)
            {
                s = " At Difficulty: " + Singleton<LoadInScenes>.Instance.Difficulty.ToString();
            }
            AnalyticsManager.CreateEvent("Death at mission", "Mission " + Singleton<LoadInScenes>.Instance.CurrentMission.ToString() + s);
        }
    }

    public void SendVictoryEvent()
    {
        if (Singleton<LoadInScenes>.Instance != null)
        {
            string s = string.Empty;
            if (Singleton<LoadInScenes>.Instance.Difficulty > 0)
            {
                s = " At Difficulty: " + Singleton<LoadInScenes>.Instance.Difficulty.ToString();
            }
            AnalyticsManager.CreateEvent("Victory at mission", "Mission " + Singleton<LoadInScenes>.Instance.CurrentMission.ToString() + s);
        }
    }

    public void SendMissionPlayEvent()
    {
        if (Singleton<LoadInScenes>.Instance != null)
        {
            AnalyticsManager.CreateEvent("Played Mission", "Mission " + Singleton<LoadInScenes>.Instance.CurrentMission.ToString());
        }
    }

    public void SendAbortEvent()
    {
        if (Singleton<LoadInScenes>.Instance != null)
        {
            AnalyticsManager.CreateEvent("Aborted at mission", "Mission " + Singleton<LoadInScenes>.Instance.CurrentMission.ToString());
        }
    }



    /// <summary>
    /// Power-up events are sent without checking LoadInScenes.
    /// </summary>
    public void SendTorpedoEvent()
    {
        AnalyticsManager.CreateEvent("Powerups", "Torpedo Missile");
    }

    public void SendHealthPacksEvent()
    {
        AnalyticsManager.CreateEvent("Powerups", "Health Packs");
    }

    public void SendAirRaidEvent()
    {
        AnalyticsManager.CreateEvent("Powerups", "Air raid");
    }

    public void CreateScreen(string name)
    {
        AnalyticsManager.CreateScreen(name);
    }

    public void OnPowerUpEvent(SpecialType t)
    {
        // SpecialType values other than these three send nothing.
        switch (t)
        {
            case SpecialType.Airstrike:
                SendAirRaidEvent();
                break;
            case SpecialType.Repair:
                SendHealthPacksEvent();
                break;
            case SpecialType.Torpedo:
                SendTorpedoEvent();
                break;

        }
    }


    public void SendCurrentScenes()
    {
        // Walks every scene the SceneManager holds, skips those not loaded, and sends one event
        // per remaining name, so a scene loaded twice is reported twice.
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            Scene s = SceneManager.GetSceneAt(i);

            if (s.isLoaded)
            {

                if (!ignoreScenes.Contains(s.name))
                {
                    AnalyticsManager.CreateEvent("Campaign/Mission Played", s.name);
                }
            }
        }



    }


}
