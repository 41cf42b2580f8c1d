// Stand-in for the Unity engine (UnityEngine.Events): UnityAction and UnityEvent with runtime listeners.
// The listeners are not serialized, so an Instantiate'd clone gets an event without them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

public delegate void UnityAction();

public delegate void UnityAction<T0>(T0 arg0);

[Serializable]
public abstract class UnityEventBase
{
    private readonly List<Delegate> listeners = new List<Delegate>();

    protected void Add(Delegate call) => listeners.Add(call);
    protected void Remove(Delegate call) => listeners.RemoveAll(d => d.Equals(call));
    protected Delegate[] Snapshot() => listeners.ToArray();
}

[Serializable]
public class UnityEvent : UnityEventBase
{
    public void AddListener(UnityAction call) => Add(call);
    public void RemoveListener(UnityAction call) => Remove(call);

    public void Invoke()
    {
        foreach (Delegate d in Snapshot())
        {
            ((UnityAction)d)();
        }
    }
}

[Serializable]
public class UnityEvent<T0> : UnityEventBase
{
    public void AddListener(UnityAction<T0> call) => Add(call);
    public void RemoveListener(UnityAction<T0> call) => Remove(call);

    public void Invoke(T0 arg0)
    {
        foreach (Delegate d in Snapshot())
        {
            ((UnityAction<T0>)d)(arg0);
        }
    }
}
