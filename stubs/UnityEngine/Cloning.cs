// Stand-in for the Unity engine (UnityEngine): Instantiate's cloning. It copies what Unity's serializer
// copies (public fields and [SerializeField] ones of serializable types) and points references into the
// original hierarchy at the clone's own objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

public static partial class Engine
{
    private static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();

    internal static Object Clone(Object original, Transform parent, (Vector3 position, Quaternion rotation)? pose)
    {
        if (!original)
        {
            throw new ArgumentException("The Object you want to instantiate is null.");
        }
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance); // original -> clone
        if (original is GameObject || original is Component)
        {
            GameObject go = original as GameObject ?? ((Component)original).gameObject;
            CloneHierarchy(go, parent, pose ?? (go.transform.position, go.transform.rotation), map);
            return (Object)map[original];
        }
        Object copy = original is Material m ? new Material(m) : (Object)CreateRaw(original.GetType());
        CopyFields(original, copy, map, 0);
        copy.name = original.name + "(Clone)";
        if (copy is ScriptableObject)
        {
            Send(copy, "Awake");
            Send(copy, "OnEnable");
        }
        return copy;
    }

    // Builds the clone quietly (marked as a prefab), copies the fields, places it, then lets it live:
    // Awake/OnEnable run once every component of the hierarchy is complete.
    private static void CloneHierarchy(GameObject original, Transform parent, (Vector3 position, Quaternion rotation) pose, Dictionary<object, object> map)
    {
        var pairs = new List<(Component, Component)>();
        GameObject root = CloneObject(original, null, map, pairs);
        root.name = original.name + "(Clone)";
        pairs.ForEach(p => CopyFields(p.Item1, p.Item2, map, 0));
        root.transform.SetParent(parent, false);
        (root.transform.position, root.transform.rotation) = pose;
        root.prefabMark = false;
        Refresh(root);
    }

    private static GameObject CloneObject(GameObject original, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
    {
        var go = new GameObject(original.name, parent is null) { tag = original.tag, layer = original.layer, activeFlag = original.activeFlag };
        map[original] = go;
        map[original.transform] = go.transform;
        go.transform.CopyLocal(original.transform, parent);
        foreach (Component c in original.components)
        {
            if (c is not Transform)
            {
                var copy = (Component)CreateRaw(c.GetType());
                copy.go = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
        }
        original.transform.children.ForEach(child => CloneObject(child.gameObject, go.transform, map, pairs));
        return go;
    }

    // A new instance with its field initializers run (non-public constructors allowed).
    private static object CreateRaw(Type type)
    {
        try
        {
            return Activator.CreateInstance(type, true);
        }
        catch (MissingMethodException)
        {
            return RuntimeHelpers.GetUninitializedObject(type);
        }
    }

    private static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
    {
        foreach (FieldInfo f in SerializedFields(from.GetType()))
        {
            f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, depth));
        }
    }

    // As Unity writes them: null strings become "", null arrays and lists empty ones, null
    // serializable class fields fresh instances; UnityEvents come out without runtime listeners.
    private static object CopyValue(object value, Type type, Dictionary<object, object> map, int depth)
    {
        // Structs are copied whole, so Object references inside them still point at the original
        // hierarchy and their lists are shared, unlike Unity, whose serializer writes a struct's
        // fields one by one and remaps such references.
        if (typeof(Object).IsAssignableFrom(type) || type.IsValueType)
        {
            return value != null && map.TryGetValue(value, out object mapped) ? mapped : value;
        }
        if (type == typeof(string) || depth > 10) // Unity's serializer stops nesting at 10 too
        {
            return type == typeof(string) ? value ?? "" : null;
        }
        if (ElementType(type) is Type element)
        {
            var source = value as IList ?? Array.Empty<object>();
            IList result = type.IsArray ? Array.CreateInstance(element, source.Count) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < source.Count; i++)
            {
                object item = CopyValue(source[i], element, map, depth + 1);
                if (type.IsArray)
                {
                    result[i] = item;
                }
                else
                {
                    result.Add(item);
                }
            }
            return result;
        }
        // The copy takes the value's runtime type, so a subclass stored in a base-class field
        // stays a subclass, unlike Unity without SerializeReference, which serializes such a field
        // by its declared type and drops the subclass's own fields.
        object copy = CreateRaw(value?.GetType() ?? type);
        if (value != null)
        {
            CopyFields(value, copy, map, depth + 1);
        }
        return copy;
    }

    private static FieldInfo[] SerializedFields(Type type)
    {
        if (!serializedFields.TryGetValue(type, out FieldInfo[] fields))
        {
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                list.AddRange(Array.FindAll(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType)));
            }
            serializedFields[type] = fields = list.ToArray();
        }
        return fields;
    }

    // Element type of a one-dimensional array or a List<T>, else null.
    private static Type ElementType(Type t) => t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType()
        : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

    private static bool IsSerializable(Type t)
    {
        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
        {
            return true;
        }
        if (ElementType(t) is Type e)
        {
            return ElementType(e) == null && IsSerializable(e); // no nested collections
        }
        return t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t) && !t.IsInterface && !t.IsAbstract
            && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false);
    }
}
