/*
 * Static broadcast hub for the mission lifecycle: each public method raises its matching static
 * event when at least one handler is subscribed and does nothing otherwise, so raisers and
 * listeners never hold references to each other. Subscriptions and the Skipped flag are static, so
 * they last beyond any single scene object.
 */
using UnityEngine;

public class MissionEvents
{
    /// <summary>
    /// Set only by SkipMission, just before OnMissionComplete is raised, so completion handlers can
    /// read it during that call; nothing in this class sets it back to false.
    /// </summary>
    public static bool Skipped = false;

    public delegate void Event();
    public static event Event OnAbort;

    public delegate void GenericDelegate<T>(T item);
    public delegate void GenericDoubleDelegate<T, Y>(T item1, Y item2);

    public static event Event OnMissionComplete;
    public static event Event OnObjectiveComplete;
    public static event Event OnMissionFail;
    public static event Event OnMissionBegin;
    public static event Event OnNewObjectiveBegin;

    public static event Event OnExternalFailMission; // for complitely scripted LevelFail at random moment without relation to objectives
    public static event Event OnExternalCompleteMission; // for complitely scripted LevelComplete at random moment without relation to objectives
    public static event Event OnSkipMission;

    public static event GenericDelegate<Mission.MissionData> OnRegisterMissionData; //for scene scripted objectives

    public delegate T ReturnDelegate<T>(T item);

    public static event Event OnClearEnableGameObjectsCondition; //for scene scripted objectives

    /// <summary>
    /// Every raiser below follows the same pattern: the null check means calling it with no
    /// subscribers is a silent no-op.
    /// </summary>
    public static void AbortMission() {
        if (OnAbort != null) OnAbort();
    }

    public static void MissionComplete(){
        if( OnMissionComplete != null )
            OnMissionComplete();
    }

    public static void ObjectiveComplete(){
        if( OnObjectiveComplete != null )
            OnObjectiveComplete();
    }

    public static void MissionFail(){
        if( OnMissionFail != null )
            OnMissionFail();
    }

    public static void MissionBegin(){
        if( OnMissionBegin != null )
            OnMissionBegin();
    }

    public static void NewObjectiveBegin(){
        if( OnNewObjectiveBegin != null )
            OnNewObjectiveBegin();
    }

    public static void ExternalFailMission(){
        if( OnExternalFailMission != null )
            OnExternalFailMission();
    }

    public static void ExternalCompleteMission(){
        if( OnExternalCompleteMission != null )
            OnExternalCompleteMission();
    }

    public static void SkipMission(){
        // A skip is reported as an ordinary completion: OnSkipMission is not raised, and if no
        // completion handler is subscribed the flag stays unchanged and nothing happens.
        if( OnMissionComplete != null ) {
            Debug.LogWarning("Skipped is true");
            Skipped = true; OnMissionComplete();
        }
    }    

    /// <summary>
    /// Hands the same data object to every subscriber; a null argument is forwarded as is.
    /// </summary>
    public static void RegisterMissionData(Mission.MissionData missionData){
        if(OnRegisterMissionData != null)
            OnRegisterMissionData(missionData);
    }

    public static void ClearEnableGameObjectsCondition(){
        if(OnClearEnableGameObjectsCondition != null)
            OnClearEnableGameObjectsCondition();
    }
}
