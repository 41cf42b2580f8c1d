/*
 * Scans EventManager.Enemies in every Update against the radius of its own SphereCollider and
 * raises FireOnEnemy with the closest match, comparing only squared distances.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Each frame reports the nearest registered enemy inside its sphere, and null once when none is
/// left.
/// </summary>
public class EnemyDetection : MonoBehaviour
{
    [Serializable]
    public class TransformEvent : UnityEvent<Transform> { }

    public TransformEvent FireOnEnemy = new TransformEvent();

    private SphereCollider area;
    private bool hasTarget;

    private void Awake()
    {
        area = GetComponent<SphereCollider>();
    }

    private void Update()
    {
        Transform nearest = null;
        // Starting from the squared radius admits only enemies inside the sphere. With radius 50
        // the bound is 2500, so an enemy 40 away (1600) qualifies.
        float nearestDistance = area.radius * area.radius;
        foreach (var enemy in EventManager.Enemies)
        {
            if (enemy == null)
            {
                continue;
            }
            float distance = (enemy.position - transform.position).sqrMagnitude;
            if (distance <= nearestDistance)
            {
                nearestDistance = distance;
                nearest = enemy;
            }
        }

        if (nearest != null)
        {
            hasTarget = true;
            FireOnEnemy.Invoke(nearest);
        }
        else if (hasTarget)
        {
            // hasTarget makes the null report fire once per loss, not on every empty frame.
            hasTarget = false;
            FireOnEnemy.Invoke(null);
        }
    }
}
