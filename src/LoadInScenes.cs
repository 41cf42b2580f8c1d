using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the chosen campaign, mission and difficulty and loads the mission scene.
/// </summary>
public class LoadInScenes : Singleton<LoadInScenes>
{
    public delegate void Event();
    public static event Event OnDoneHandler;

    public int CurrentCampaign;
    public int CurrentMission;
    public int Difficulty;

    public void LoadMission(int campaign, int mission, int difficulty)
    {
        CurrentCampaign = campaign;
        CurrentMission = mission;
        Difficulty = difficulty;
        SceneManager.LoadScene("Mission" + mission, LoadSceneMode.Additive);

        if (OnDoneHandler != null)
            OnDoneHandler();
    }
}
