// Stand-in for the Unity engine (UnityEngine): Object, the base of everything the engine owns, and
// ScriptableObject. As in Unity, a destroyed Object equals null and converts to false.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine;

public class Object
{
    private static int lastId;
    private readonly int id = Interlocked.Increment(ref lastId);
    internal bool destroyed; // gone: equals null from now on
    internal bool dying;     // Destroy is sending its messages

    public virtual string name { get; set; } = "";
    private static bool IsNull(Object o) => o is null || o.destroyed;
    public static implicit operator bool(Object o) => !IsNull(o);
    public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => other == null ? destroyed : other is Object o && this == o;
    public override int GetHashCode() => id;
    public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

    // Position and rotation are world space; without them the clone takes the original's world pose.
    public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null, (position, rotation));
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        => Engine.Clone(original, parent, (position, rotation));
    public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        => (T)Instantiate((Object)original, position, rotation);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        => (T)Instantiate((Object)original, position, rotation, parent);

    // Immediate: OnDisable and OnDestroy run now, not at the end of the frame as in Unity.
    public static void Destroy(Object obj) => Engine.DestroyObject(obj);
    public static void DontDestroyOnLoad(Object target) { } // scenes hold no content
    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>() is { Length: > 0 } all ? all[0] : null;

    // Objects of active scene GameObjects; components whether enabled or not.
    public static T[] FindObjectsOfType<T>() where T : Object
    {
        var found = new List<T>();
        foreach (GameObject go in Engine.LiveObjects())
        {
            if (go is T g)
            {
                found.Add(g);
            }
            found.AddRange(go.GetComponents<T>());
        }
        return found.ToArray();
    }
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

    public static ScriptableObject CreateInstance(Type type)
    {
        var so = (ScriptableObject)Activator.CreateInstance(type, true);
        Engine.Send(so, "Awake");
        Engine.Send(so, "OnEnable");
        return so;
    }
}
