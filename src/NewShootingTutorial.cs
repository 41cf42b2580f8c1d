/*
 * Runs a six-page shooting tutorial that only starts when a loaded scene is named Mission2.
 * NormalShot, SpecialShot and RepairTank each advance a page once, guarded by their first flags.
 * FollowRadar, DestroyEnemy and LevelCompleted are timed steps: the first call arms a flag, then
 * Update counts that step's 5-second timer down and calls it every frame until the timer reaches
 * zero. The chain runs NormalShot, 5 s on page 1, 5 s on page 2, page 3 with power-ups,
 * SpecialShot, RepairTank, then 5 s on page 5 before the mission is completed externally. The
 * check flag gates every step, and SkipMission clears it.
 */
using UnityEngine;
using DG.Tweening;
using WelbeVel;
using UnityEngine.SceneManagement;

public class NewShootingTutorial : MonoBehaviour
{
    public GameObject[] Pages;
    public GameObject SkipTutorial;

    bool radarCheck;
    bool enemyCheck;
    bool completeCheck;
    private Mission mission;

    float radarTimer = 5f;
    float enemyTimer = 5f;
    float completeTimer = 5f;

    bool firstShot = true;
    bool firstSpecial = true;
    bool firstRepair = true;
    bool check = true;

    /// <summary>
    /// Pages must hold at least six entries; fewer makes these indexed calls throw.
    /// </summary>
    void Awake()
    {
        Pages[0].SetActive(false);
        Pages[1].SetActive(false);
        Pages[2].SetActive(false);
        Pages[3].SetActive(false);
        Pages[4].SetActive(false);
        Pages[5].SetActive(false);
    }

    public void DisableMenu()
    {
        Pages[0].SetActive(false);
        Pages[1].SetActive(false);
        Pages[2].SetActive(false);
        Pages[3].SetActive(false);
        Pages[4].SetActive(false);
        Pages[5].SetActive(false);
    }

    /// <summary>
    /// Hides the pages and clears check so that Update and every step method stop, then reports the
    /// skip, which marks the mission as skipped and raises completion.
    /// </summary>
    public void SkipMission()
    {
        DisableMenu();
        check = false;
        MissionEvents.SkipMission();
    }

    void Start()
    {
        // In any other scene nothing is shown, but check keeps its initial true value, so the step
        // methods still respond if called.
        if (SceneManager.sceneCount > 0)
        {
            for (int index = 0; index < SceneManager.sceneCount; index++)
            {
                Scene scene = SceneManager.GetSceneAt(index);
                Debug.Log("Scene is " + scene.name);
                if (scene.name == "Mission2")
                {
                    GUIInputController.Instance.TurnOffByName("MissionObjectives");
                    GUIInputController.Instance.TurnOffByName("Status");   
                    GUIInputController.Instance.TurnOffByName("NewControls/Power-Ups");
                    GUIInputController.Instance.TurnOffByName("NewControls/Pauze");
                    GUIInputController.Instance.TurnOffByName("NewControls/Targetting/MissionTimeBG");                

                    ResetCount();

                    SkipTutorial.SetActive(true);
                    Pages[0].SetActive(true);
                    check = true;
                }
            }
        }
    }

    void Update()
    {
        // The three blocks run in order within a frame, so when the radar step finishes it arms
        // the enemy step through DestroyEnemy, and the enemy block below already subtracts that
        // same frame's deltaTime.
        if(check)
        {
            if(radarCheck)
            {
                radarTimer -= Time.deltaTime;
                FollowRadar();                
            }  

             if(enemyCheck)
            {
                enemyTimer -= Time.deltaTime;
                DestroyEnemy();                
            }        

             if(completeCheck)
            {
                completeTimer -= Time.deltaTime;
                LevelCompleted();               
            }         
        }      
    }

    public void NormalShot()
    {
        if(check)
        {
            if(firstShot)
            {
                GUIInputController.Instance.TurnOnByName("NewControls/Fire");

                Pages[0].SetActive(false);
                Pages[1].SetActive(true);
                FollowRadar();
                firstShot = false;     
            }
        }       
    }

    public void FollowRadar()
    {
        if(check)
        {
            radarCheck = true;
            // Example: armed at t = 0, the timer hits zero around t = 5 s, and clearing radarCheck
            // stops Update from calling this again.
            if (radarTimer <= 0f)
            {
                Pages[1].SetActive(false);
                Pages[2].SetActive(true);
                DestroyEnemy();
                radarCheck = false;
            }
        }      
    }

    public void DestroyEnemy()
    {
        if(check)
        {
            enemyCheck = true;

            // After this branch runs, the tutorial waits on page 3 until SpecialShot is called.
            if (enemyTimer <= 0f)
            {
                GUIInputController.Instance.TurnOffByName("NewControls/Fire"); 
                GUIInputController.Instance.TurnOnByName("NewControls/Power-Ups");
                GUIInputController.Instance.TurnOffByName("NewControls/Power-Ups/Repair");

                Pages[2].SetActive(false);
                Pages[3].SetActive(true);

                enemyCheck = false;
            }
        }      
    }

    public void SpecialShot()
    {
        if(check)
        {
            if(firstSpecial)
            {
                GUIInputController.Instance.TurnOnByName("NewControls/Fire"); 
                GUIInputController.Instance.TurnOnByName("Status");  
                GUIInputController.Instance.TurnOnByName("NewControls/Power-Ups/Repair");             

                Pages[3].SetActive(false);
                Pages[4].SetActive(true);
                firstSpecial = false;
            }
        }        
    }

    public void RepairTank()
    {
        if(check)
        {
            if(firstRepair)
            {                
                Pages[4].SetActive(false);
                Pages[5].SetActive(true);
                LevelCompleted();
                firstRepair = false;
            }
        }
    }

    public void LevelCompleted()
    {
        if(check)
        {
            completeCheck = true;
            // Clearing completeCheck once the timer expires means ExternalCompleteMission is
            // raised only once.
            if (completeTimer <= 0f)
            {
                Pages[5].SetActive(false);
                MissionEvents.ExternalCompleteMission();
                completeCheck = false;
            }
        }
    }

    /// <summary>
    /// Overwrites the account's stored amounts so each of the three powers can be used exactly once
    /// during the tutorial.
    /// </summary>
    void ResetCount()
    {
        Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Flamethrower] = 1;
        Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Repair] = 1;
        Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Airstrike] = 1;
    }
}
