/*
 * Plays the PlayList entries one after another on the object's AudioSource. With PlayOnAwake, the
 * LoadInScenes done event restarts the list from its first entry. Each entry either loops or
 * starts a coroutine that moves on to the next entry. A failed or completed mission stops that
 * coroutine and fades the volume out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AudioSequencePlayer : MonoBehaviour {

    private AudioSource source;
    [HideInInspector]
    public List<AudioData> PlayList;
    public bool PlayOnAwake = true;
    private int PlayIndex = 0;
    private Coroutine timer;

    // Use this for initialization
    void OnEnable ()
    {
        source = GetComponent<AudioSource>();
        // OnDisable checks PlayOnAwake again to unsubscribe, so its value must not change while
        // the component is enabled.
        if (PlayOnAwake)
            LoadInScenes.OnDoneHandler += OnStart;

        MissionEvents.OnMissionFail += FadeOut;
        MissionEvents.OnMissionComplete += FadeOut;
    }

    void FadeOut()
    {
        // The pending timer is stopped, so no next entry plays at full volume after the fade.
        if (timer != null)
            StopCoroutine(timer);
        source.DOFade(0, 0.5f);
    }

    void OnStart()
    {
        Stop();
        Play();
    }

    public void Stop()
    {
        PlayIndex = 0;
        source.Stop();
    }

    void Play()
    {
        // PlayList must hold at least one entry when OnStart runs.
        AudioData d = PlayList[PlayIndex];
        source.clip = d.Clip;

        // The timer of the entry before is stopped, so it can not call Next again.
        if (timer != null)
            StopCoroutine(timer);

        // StartCoroutine runs CheckTime up to its wait at once, so loop is cleared before
        // source.Play. EndFrame is waited as seconds.
        if (!d.Loop && d.EndFrame < 0)
        {
            timer = StartCoroutine(CheckTime());
        }
        else if (!d.Loop)
        {

            timer = StartCoroutine(CheckTime(d.EndFrame));
        }
        else
        {
            // A looping entry starts no timer, so the sequence stays on it.
            source.loop = true;
        }

        source.Play();
        source.volume = 1;

    }

    IEnumerator CheckTime()
    {
        source.loop = false;
        yield return new WaitForSeconds(source.clip.length);
        Next();
    }
    IEnumerator CheckTime(float l)
    {
        source.loop = false;
        yield return new WaitForSeconds(l);
        Next();
    }

    private void Next()
    {
        PlayIndex++;
        // The sequence ends after its last entry.
        if (PlayIndex < PlayList.Count)
            Play();
    }


    private void OnDisable()
    {
        MissionEvents.OnMissionFail -= FadeOut;
        MissionEvents.OnMissionComplete -= FadeOut;

        if (PlayOnAwake)
            LoadInScenes.OnDoneHandler -= OnStart;
    }
}

/// <summary>
/// One PlayList entry. An EndFrame below 0 plays the whole clip, and 0 or more plays that many
/// seconds. When Loop is set, EndFrame is ignored.
/// </summary>
[System.Serializable]
public class AudioData
{
    public AudioClip Clip;
    public bool Loop = false;
    public float EndFrame = -1;
}
