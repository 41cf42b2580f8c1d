/*
 * Moves a spawned projectile in one of two modes and resolves its hit. SetProjectile, which
 * Fireable calls right after spawning, stores the target, damage and owner, scatters the aim point
 * and starts straight flight. Setting Direction starts a ballistic fall instead. Update advances
 * the active mode each frame, and Explode, reached on arrival or at height 0, damages Health in
 * range and destroys the object.
 */
using UnityEngine;

/// <summary>
/// A shell, bomb or missile: flies to its aim point, or along a set direction until it falls to
/// the ground, then damages every Health within its blast radius but the firing ship's.
/// </summary>
public class Projectile : MonoBehaviour, IDirectionMover
{
    public float Speed = 150;
    public float Spread = 2;
    public float BlastRadius = 5;
    public float Gravity = 9.81f;
    public float Damage;

    protected Transform target;
    protected Vector3 targetPosition;
    protected Fireable owner;

    private bool flying;
    private bool falling;
    private Vector3 velocity;

    public Vector3 Direction
    {
        get { return velocity; }
        set
        {
            velocity = value;
            // Update checks the falling mode first, so setting Direction overrides any aim point.
            falling = true;
            flying = true;
        }
    }

    public virtual void SetProjectile(Transform target, Vector3 targetPosition, float damage, bool noSpread, Fireable owner)
    {
        this.target = target;
        Damage = damage;
        this.owner = owner;
        if (!noSpread)
        {
            // With Spread 2, an aim of (10, 0, 10) may shift to anywhere from (8, 0, 8) to (12, 0,
            // 12); y stays unchanged.
            targetPosition += new Vector3(Random.Range(-Spread, Spread), 0, Random.Range(-Spread, Spread));
        }
        this.targetPosition = targetPosition;
        flying = true;
    }

    protected virtual void Update()
    {
        if (!flying)
        {
            return;
        }

        if (falling)
        {
            velocity += Vector3.down * Gravity * Time.deltaTime;
            transform.position += velocity * Time.deltaTime;
            if (transform.position.y <= 0)
            {
                Explode();
            }
            return;
        }

        transform.position = Vector3.MoveTowards(transform.position, targetPosition, Speed * Time.deltaTime);
        // Exact equality is reached because MoveTowards returns the target itself once the target
        // is within one step.
        if (transform.position == targetPosition)
        {
            Explode();
        }
    }

    protected void Explode()
    {
        flying = false;
        // Comparing root transforms spares every Health anywhere under the firing ship's root, not
        // just the Fireable's own object.
        Transform ownShip = owner != null ? owner.transform.root : null;
        foreach (var health in FindObjectsOfType<Health>())
        {
            if (health.transform.root != ownShip && Vector3.Distance(health.transform.position, transform.position) <= BlastRadius)
            {
                health.TakeDamage(Damage);
            }
        }
        Destroy(gameObject);
    }
}
