using UnityEngine;

/// <summary>
/// A weapon load an aircraft carries, such as a BombDrop.
/// </summary>
public interface IFireLoad
{
    bool IsFiring { get; }

    void Use(Transform target);
}
