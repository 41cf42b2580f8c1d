/*
 * Relays MissionEvents' complete, fail and abort notifications to UnityEvents set in the
 * inspector. It subscribes in OnEnable and unsubscribes in OnDisable, so only enabled components
 * respond.
 */
using UnityEngine;
using UnityEngine.Events;

public class MissionEndStatusEvent : MonoBehaviour
{

    public UnityEvent OnVictory;
    public UnityEvent OnDefeat;
    public UnityEvent OnAbort;


    private void OnEnable()
    {
        MissionEvents.OnMissionComplete += Victory;
        MissionEvents.OnMissionFail += Fail;
        MissionEvents.OnAbort += Abort;
    }

    private void Abort()
    {
        // Guards against an unassigned UnityEvent field. An assigned one with no listeners simply
        // does nothing on Invoke.
        if(OnAbort != null)
        {
            OnAbort.Invoke();
        }
    }

    private void Fail()
    {
        if (OnDefeat != null)
        {
            OnDefeat.Invoke();
        }
    }

    private void Victory()
    {
        if (OnVictory != null)
        {
            OnVictory.Invoke();
        }
    }

    private void OnDisable()
    {
        MissionEvents.OnMissionComplete -= Victory;
        MissionEvents.OnMissionFail -= Fail;
        MissionEvents.OnAbort -= Abort;
    }

}
