// Stand-in for the Unity engine (UnityEngine): the player loop. Engine keeps the scene, sends the messages
// Unity sends (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy), runs
// coroutines and Invoke calls, and has the three stand-in-only calls that tests drive it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static partial class Engine
{
    private const double TimeSlack = 1e-5; // Time.time sums float steps
    private static readonly List<GameObject> objects = new List<GameObject>();
    private static readonly List<Coroutine> coroutines = new List<Coroutine>();
    private static readonly List<Timer> timers = new List<Timer>();
    private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

    // An Invoke call.
    private sealed record Timer(MonoBehaviour Owner, string Method, double Due)
    {
        public bool Cancelled;
    }

    // Stand-in only: one frame. Start for components not started yet (again for those that Start
    // creates), then FixedUpdate, Update, LateUpdate, then due coroutines, then due Invoke calls.
    public static void RunFrame(float deltaTime = 0.02f)
    {
        objects.RemoveAll(g => g.destroyed);
        Time.deltaTime = deltaTime;
        Time.now += Time.deltaTime;
        Time.frameCount++;
        for (int pass = 0; pass < 100 && LiveComponents().Exists(c => !c.started && c.running); pass++)
        {
            foreach (Component c in LiveComponents())
            {
                if (!c.started && c.running && !c.destroyed)
                {
                    c.started = true;
                    if (Send(c, "Start") is IEnumerator routine && c is MonoBehaviour mb)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
        }
        foreach (string message in new[] { "FixedUpdate", "Update", "LateUpdate" })
        {
            foreach (Component c in LiveComponents())
            {
                if (c.running && c.started && !c.destroyed)
                {
                    Send(c, message);
                }
            }
        }
        ResumeCoroutines();
        RunTimers();
    }

    // Stand-in only: destroys every scene object (their OnDisable/OnDestroy run), then resets Time,
    // PlayerPrefs and the loaded scenes. A message's exception is rethrown once all is cleared.
    public static void ClearScene()
    {
        Exception first = null;
        for (int pass = 0; pass < 10; pass++)
        {
            foreach (GameObject root in objects.FindAll(g => !g.destroyed && !g.IsPrefab && g.transform.parent is null))
            {
                try
                {
                    DestroyObject(root);
                }
                catch (Exception e)
                {
                    first ??= e;
                }
            }
        }
        objects.Clear();
        coroutines.Clear();
        timers.Clear();
        Time.Reset();
        PlayerPrefs.DeleteAll();
        SceneManager.Reset();
        if (first != null)
        {
            ExceptionDispatchInfo.Capture(first).Throw();
        }
    }

    // Stand-in only: go and everything under it (now or later) is a prefab: out of the scene, no
    // messages; Instantiate of it gives a live object.
    public static void MakePrefab(GameObject go)
    {
        go.prefabMark = true;
        Refresh(go);
    }

    internal static void Register(GameObject go) => objects.Add(go);
    internal static List<GameObject> LiveObjects() => objects.FindAll(g => g.IsLive);

    private static List<Component> LiveComponents()
    {
        var list = new List<Component>();
        LiveObjects().ForEach(g => list.AddRange(g.components));
        return list;
    }

    // A message is the parameterless instance method of that name, private or not, found first from
    // the most derived class up.
    internal static MethodInfo FindMethod(Type type, string name)
    {
        if (!methods.TryGetValue((type, name), out MethodInfo found))
        {
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                found = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
            }
            methods[(type, name)] = found;
        }
        return found;
    }

    // Exceptions reach the caller unwrapped.
    internal static object Send(object target, string message)
        => FindMethod(target.GetType(), message)?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);

    // Brings every component under go in line with whether it is live now.
    internal static void Refresh(GameObject go)
    {
        Array.ForEach(go.components.ToArray(), UpdateComponent);
        Array.ForEach(go.transform.children.ToArray(), t => Refresh(t.gameObject));
    }

    // Awake once when first live; OnEnable/OnDisable when live-and-enabled changes.
    internal static void UpdateComponent(Component c)
    {
        if (c.destroyed || c.dying)
        {
            return;
        }
        if (!c.awoken && c.go.IsLive)
        {
            c.awoken = true;
            Send(c, "Awake");
        }
        bool live = c.go.IsLive, run = live && (c is not Behaviour b || b.enabled);
        if (run != c.running && !c.destroyed && !c.dying)
        {
            c.running = run;
            Send(c, run ? "OnEnable" : "OnDisable");
        }
        if (!live && c is MonoBehaviour mb)
        {
            StopCoroutines(mb); // an inactive object's coroutines end
        }
    }

    internal static void DestroyObject(Object obj)
    {
        if (obj is null || obj.destroyed || obj.dying)
        {
            return;
        }
        if (obj is Transform)
        {
            throw new InvalidOperationException("Destroying the transform component is not allowed.");
        }
        var all = new List<Object> { obj }; // with a GameObject's children and components
        if (obj is GameObject go)
        {
            Gather(go, all);
        }
        all.ForEach(o => o.dying = true);
        try
        {
            all.ForEach(o => Disable(o as Component));
            foreach (Object o in all)
            {
                if (o is not GameObject && (o is not Component c || c.awoken))
                {
                    Send(o, "OnDestroy");
                }
            }
        }
        finally
        {
            all.ForEach(o => o.destroyed = true);
            (obj as Component)?.go.components.Remove((Component)obj);
            (obj as GameObject)?.transform.parent?.children.Remove(((GameObject)obj).transform);
        }
    }

    private static void Gather(GameObject go, List<Object> all)
    {
        all.AddRange(go.components);
        foreach (Transform child in go.transform.children)
        {
            all.Add(child.gameObject);
            Gather(child.gameObject, all);
        }
    }

    private static void Disable(Component c)
    {
        if (c is { running: true })
        {
            c.running = false;
            Send(c, "OnDisable");
        }
        if (c is MonoBehaviour mb)
        {
            StopCoroutines(mb);
            CancelTimers(mb, null);
        }
    }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        ArgumentNullException.ThrowIfNull(routine);
        if (!owner.go.IsLive || owner.dying)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
            return null;
        }
        var co = new Coroutine { owner = owner };
        co.stack.Push(routine);
        coroutines.Add(co);
        Step(co);
        return co;
    }

    // Runs the coroutine to its next yield and notes what it waits for.
    private static void Step(Coroutine co)
    {
        while (!co.done)
        {
            IEnumerator top = co.stack.Peek();
            bool more;
            try
            {
                more = top.MoveNext();
            }
            catch
            {
                co.done = true;
                throw;
            }
            co.yieldFrame = Time.frameCount;
            co.wakeTime = 0;
            if (!more)
            {
                co.stack.Pop();
                co.done = co.stack.Count == 0;
                foreach (Coroutine waiter in co.done ? coroutines.FindAll(w => w.waitFor == co && !w.done) : new List<Coroutine>())
                {
                    waiter.waitFor = null;
                    Step(waiter); // resumes in the frame the awaited one ends, as in Unity
                }
            }
            else if (top.Current is IEnumerator nested)
            {
                co.stack.Push(nested);
            }
            else if (top.Current is not Coroutine { done: true })
            {
                co.waitFor = top.Current as Coroutine;
                co.wakeTime = top.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
                return; // null and anything else: next frame
            }
        }
    }

    private static void ResumeCoroutines()
    {
        foreach (Coroutine co in coroutines.ToArray())
        {
            co.done |= co.owner.destroyed || !co.owner.go.IsLive;
            if (!co.done && (co.waitFor?.done ?? true) && co.yieldFrame < Time.frameCount && co.wakeTime <= Time.now + TimeSlack)
            {
                Step(co);
            }
        }
        coroutines.RemoveAll(co => co.done);
    }

    internal static void StopCoroutines(MonoBehaviour owner)
    {
        foreach (Coroutine co in coroutines.FindAll(co => ReferenceEquals(co.owner, owner)))
        {
            co.done = true;
        }
    }

    internal static void AddTimer(MonoBehaviour owner, string method, float delay) => timers.Add(new Timer(owner, method, Time.now + delay));
    internal static void CancelTimers(MonoBehaviour owner, string method) => timers.ForEach(t => t.Cancelled |= Matches(t, owner, method));
    private static bool Matches(Timer t, MonoBehaviour owner, string method)
        => !t.Cancelled && ReferenceEquals(t.Owner, owner) && (method == null || t.Method == method);

    private static void RunTimers()
    {
        foreach (Timer t in timers.FindAll(t => t.Due <= Time.now + TimeSlack))
        {
            bool cancelled = t.Cancelled; // maybe by an earlier call of this loop
            t.Cancelled = true;
            if (cancelled)
            {
                continue;
            }
            if (FindMethod(t.Owner.GetType(), t.Method) == null)
            {
                Debug.LogError("Trying to Invoke method: " + t.Owner.GetType().Name + "." + t.Method + " couldn't be called.");
            }
            else
            {
                Send(t.Owner, t.Method);
            }
        }
        timers.RemoveAll(t => t.Cancelled);
    }
}
