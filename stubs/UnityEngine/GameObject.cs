// Stand-in for the Unity engine (UnityEngine): GameObject, the holder of components in the hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool prefabMark; // set by Engine.MakePrefab, and while Instantiate builds a clone
    internal bool activeFlag = true;

    public GameObject() : this("New Game Object")
    {
    }

    public GameObject(string name) : this(name, false)
    {
    }

    internal GameObject(string name, bool prefab)
    {
        this.name = name;
        prefabMark = prefab;
        transform = new Transform { go = this };
        components.Add(transform);
        Engine.Register(this);
    }

    public Transform transform { get; }
    public string tag { get; set; } = "Untagged";
    public int layer { get; set; }
    public bool activeSelf => activeFlag;
    public bool activeInHierarchy => !destroyed && AnyUp(g => !g.activeFlag) == null;
    internal bool IsPrefab => AnyUp(g => g.prefabMark) != null;
    internal bool IsLive => activeInHierarchy && !IsPrefab; // in the scene and active: gets messages

    // This object or the nearest ancestor that matches.
    private GameObject AnyUp(Predicate<GameObject> match)
    {
        for (Transform t = transform; t is not null; t = t.parent)
        {
            if (match(t.gameObject))
            {
                return t.gameObject;
            }
        }
        return null;
    }

    public void SetActive(bool value)
    {
        if (activeFlag != value)
        {
            activeFlag = value;
            Engine.Refresh(this);
        }
    }

    public bool CompareTag(string tag) => this.tag == tag;
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type componentType)
    {
        if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType == typeof(Transform))
        {
            throw new ArgumentException("AddComponent: " + componentType + " cannot be added");
        }
        var c = (Component)Activator.CreateInstance(componentType, true);
        c.go = this;
        components.Add(c);
        Engine.UpdateComponent(c);
        return c;
    }

    public T GetComponent<T>() => components.Find(c => c is T) is T t ? t : default;
    public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
    public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
    public T GetComponentInChildren<T>(bool includeInactive = false) => Collect<T>(includeInactive, true) is { Count: > 0 } l ? l[0] : default;
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Collect<T>(includeInactive, false).ToArray();

    private List<T> Collect<T>(bool includeInactive, bool firstOnly)
    {
        var found = new List<T>();
        if (includeInactive || activeInHierarchy)
        {
            CollectBelow(found, includeInactive, firstOnly);
        }
        return found;
    }

    // Depth first, this object's components before its children's; firstOnly stops at the first found.
    private void CollectBelow<T>(List<T> found, bool includeInactive, bool firstOnly)
    {
        found.AddRange(GetComponents<T>());
        foreach (Transform child in transform.children)
        {
            if ((includeInactive || child.gameObject.activeFlag) && !(firstOnly && found.Count > 0))
            {
                child.gameObject.CollectBelow(found, includeInactive, firstOnly);
            }
        }
    }

    /// <summary>
    /// Only an exact name match counts here, while Unity's GameObject.Find treats a name containing
    /// '/' as a path through the hierarchy.
    /// </summary>
    public static GameObject Find(string name) => Engine.LiveObjects().Find(g => g.name == name);
    /// <summary>
    /// Any tag is accepted here and gives null when no live object has it, unlike Unity, which
    /// throws for a tag that is not defined.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Engine.LiveObjects().Find(g => g.tag == tag);
}
