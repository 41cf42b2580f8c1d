/*
 * Developer shortcuts that add 10000 hard currency, store a completed-level value of 24, and write
 * a save entry that unlocks Normal difficulty for 25 missions.
 */
using System.Collections.Generic;
using UnityEngine;
using WelbeVel;

public class DevTestCheat : MonoBehaviour
{
    #region Public Variables

    public List<int> _difficultyUnlocked = new List<int>();

    #endregion

    public void AddHardCurrency()
    {
        Singleton<Account>.Instance.HardCurrency += 10000;
    }

    public void CompletedAllLevels()
    {
        SecurePlayerPrefs.SetInt("completedLevel", 24);

        UnlockedDifficulty();
    }

    public void UnlockedDifficulty()
    {
        var levelManager = GameObject.Find("SceneManager").GetComponent<LevelManager>();

        var difficultyUnlocked = new List<int>();

        // unlock all normal missions
        for (var idx = 0; idx < 25; ++idx)
        {
            difficultyUnlocked.Add((int)DifficultyLevel.Normal);
        }

        // The list holds 25 copies of the Normal value and is stored as an XML string under the
        // DifficultyUnlocked PlayerPrefs key.
        string serialized = WelbeVel.Serialize.SerializeToString.XmlSerializeToString(difficultyUnlocked);

        PlayerPrefs.SetString("DifficultyUnlocked", serialized);
    }
}
