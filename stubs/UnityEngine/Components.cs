// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour and the coroutine
// types (YieldInstruction, WaitForSeconds, Coroutine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Component : Object
{
    internal GameObject go;
    internal bool awoken, running, started; // lifecycle state kept by the Engine

    public GameObject gameObject => go;
    public Transform transform => go?.transform;
    public override string name { get => go.name; set => go.name = value; }
    public string tag { get => go.tag; set => go.tag = value; }
    public bool CompareTag(string tag) => go.CompareTag(tag);
    public T GetComponent<T>() => go.GetComponent<T>();
    public T[] GetComponents<T>() => go.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
}

public class Behaviour : Component
{
    [SerializeField] private bool enabledState = true;

    // false sends OnDisable, true sends OnEnable when the object is active.
    public bool enabled
    {
        get => enabledState;
        set
        {
            if (enabledState != value)
            {
                enabledState = value;
                Engine.UpdateComponent(this);
            }
        }
    }

    public bool isActiveAndEnabled => running;
}

public class MonoBehaviour : Behaviour
{
    // Runs the routine at once up to its first yield, as Unity does.
    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

    public void StopCoroutine(Coroutine routine) => routine.done = true;
    public void Invoke(string methodName, float time) => Engine.AddTimer(this, methodName, time);
    public void CancelInvoke(string methodName) => Engine.CancelTimers(this, methodName);
}

public class YieldInstruction
{
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>(); // nested IEnumerators on top
    internal bool done;
    internal int yieldFrame;  // frame of the last yield: resumes in a later frame
    internal double wakeTime; // WaitForSeconds end
    internal Coroutine waitFor;

    internal Coroutine()
    {
    }
}
