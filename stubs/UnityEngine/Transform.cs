// Stand-in for the Unity engine (UnityEngine): Transform. World pose = parent's world pose * local pose
// (position, rotation, scale; no shear).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public enum Space
{
    World,
    Self
}

public class Transform : Component, IEnumerable
{
    private Vector3 localPos;
    private Quaternion localRot = Quaternion.identity;
    private Vector3 localScl = Vector3.one;
    private Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();

    internal Transform()
    {
    }

    public Vector3 localPosition { get => localPos; set => localPos = value; }
    public Quaternion localRotation { get => localRot; set => localRot = value.normalized; }
    public Vector3 localScale { get => localScl; set => localScl = value; }
    public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

    public Vector3 position
    {
        get => parentTransform is null ? localPos : parentTransform.TransformPoint(localPos);
        set => localPos = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
    }

    public Quaternion rotation
    {
        get => parentTransform is null ? localRot : parentTransform.rotation * localRot;
        set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
    }

    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 lossyScale => parentTransform is null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);
    public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
    public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
    public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
    public Transform parent { get => parentTransform; set => SetParent(value, true); }
    public int childCount => children.Count;

    public Transform root => parentTransform is null ? this : parentTransform.root;

    /// <summary>
    /// This enumerates a copy, so reparenting children inside the loop still visits each one;
    /// Unity's enumerator reads by index and can skip them.
    /// </summary>
    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

    public void SetParent(Transform parent, bool worldPositionStays)
    {
        if (ReferenceEquals(parent, parentTransform))
        {
            return;
        }
        if (parent is not null && parent.IsChildOf(this))
        {
            throw new InvalidOperationException("A transform cannot be parented under itself.");
        }
        Vector3 p = position, s = lossyScale;
        Quaternion r = rotation;
        parentTransform?.children.Remove(this);
        parentTransform = parent;
        parent?.children.Add(this);
        if (worldPositionStays)
        {
            position = p;
            rotation = r;
            localScl = parent is null ? s : Divide(s, parent.lossyScale);
        }
        Engine.Refresh(gameObject);
    }

    // For Instantiate: the original's local pose, under parent without any messages.
    internal void CopyLocal(Transform t, Transform parent)
    {
        (localPos, localRot, localScl) = (t.localPos, t.localRot, t.localScl);
        parentTransform = parent;
        parent?.children.Add(this);
    }

    public bool IsChildOf(Transform parent) => ReferenceEquals(this, parent) || parentTransform is not null && parentTransform.IsChildOf(parent);

    // Slash-separated path of child names; inactive children too.
    public Transform Find(string path)
    {
        Transform child = children.Find(c => c.name == path.Split('/')[0]);
        return path.Contains('/') ? child?.Find(path.Substring(path.IndexOf('/') + 1)) : child;
    }

    public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        => rotation = relativeTo == Space.Self ? rotation * Quaternion.Euler(eulers) : Quaternion.Euler(eulers) * rotation;

    public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
    public void LookAt(Vector3 worldPosition, Vector3 worldUp = default)
        => rotation = worldPosition == position
            ? rotation
            : Quaternion.LookRotation(worldPosition - position, worldUp == Vector3.zero ? Vector3.up : worldUp);

    public Vector3 TransformPoint(Vector3 p)
    {
        Vector3 v = localPos + localRot * Vector3.Scale(localScl, p);
        return parentTransform is null ? v : parentTransform.TransformPoint(v);
    }

    public Vector3 InverseTransformPoint(Vector3 p)
    {
        Vector3 v = parentTransform is null ? p : parentTransform.InverseTransformPoint(p);
        return Divide(Quaternion.Inverse(localRot) * (v - localPos), localScl);
    }

    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

    private static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
}
