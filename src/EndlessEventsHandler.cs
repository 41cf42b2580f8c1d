/*
 * Switches groups of scene objects on or off in response to wave outcomes. OnEnable subscribes
 * four handlers to EventManager and OnDisable removes the same four, so the component reacts only
 * while active. A cleared wave activates EnableOnWaveEnd, and a failed wave activates
 * EnableOnWaveFailed. The two public methods raise the animation-finished events through
 * EventManager. Those events come back to this component's own handlers, which deactivate the
 * matching Disable arrays, and they also reach any other subscribers.
 */
using UnityEngine;

public class EndlessEventsHandler : MonoBehaviour
{
    public GameObject[] EnableOnWaveEnd;
    public GameObject[] EnableOnWaveFailed;
    public GameObject[] DisableOnWaveClearAnimationFinished;
    public GameObject[] DisableOnWaveFailedAnimationFinished;

    private void OnEnable()
    {
        EventManager.OnWaveClear += EventManager_OnWaveEnd;
        EventManager.OnWaveFailed += EventManager_OnWaveFailed;
        EventManager.OnWaveClearAnimationFinished += EventManager_OnWaveClearAnimationFinished;
        EventManager.OnWaveFailAnimationFinished += EventManager_OnWaveFailAnimationFinished;
    }

    private void OnDisable()
    {
        // Removing the handlers stops EventManager from calling into a disabled or destroyed
        // component.
        EventManager.OnWaveClear -= EventManager_OnWaveEnd;
        EventManager.OnWaveFailed -= EventManager_OnWaveFailed;
        EventManager.OnWaveClearAnimationFinished -= EventManager_OnWaveClearAnimationFinished;
        EventManager.OnWaveFailAnimationFinished -= EventManager_OnWaveFailAnimationFinished;
    }

    /// <summary>
    /// Will call event WaveClearAnimationFinished
    /// </summary>
    public void WaveClearedAnimationFinished()
    {
        EventManager.WaveClearAnimationFinished();
    }


    /// <summary>
    /// will call event WaveFailedAnimationFinished
    /// </summary>
    public void WaveFailedAnimationFinished()
    {
        EventManager.WaveFailAnimationFinished();
    }

    private void EventManager_OnWaveFailAnimationFinished()
    {
        DisableCollection(DisableOnWaveFailedAnimationFinished);
    }

    private void EventManager_OnWaveClearAnimationFinished()
    {
        DisableCollection(DisableOnWaveClearAnimationFinished);
    }

    /// <summary>
    /// The int payload is ignored, so every failed wave enables the same set.
    /// </summary>
    private void EventManager_OnWaveFailed(int item)
    {
        EnableCollection(EnableOnWaveFailed);
    }

    private void EventManager_OnWaveEnd(int item)
    {
        EnableCollection(EnableOnWaveEnd);
    }

    private void EnableCollection(GameObject[] collection)
    {
        // Every array slot must be assigned: a null entry throws NullReferenceException, and the
        // objects after it are not activated.
        for (int i = 0; i < collection.Length; i++)
        {
            collection[i].SetActive(true);
        }
    }

    private void DisableCollection(GameObject[] collection)
    {
        for (int i = 0; i < collection.Length; i++)
        {
            collection[i].SetActive(false);
        }
    }
}
