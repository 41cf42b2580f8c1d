using UnityEngine;

/// <summary>
/// Something that flies along a set direction instead of toward an aim point.
/// </summary>
public interface IDirectionMover
{
    Vector3 Direction { get; set; }
}
