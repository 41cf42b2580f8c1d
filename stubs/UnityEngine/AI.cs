// Stand-in for the Unity engine (UnityEngine.AI): NavMeshAgent without a NavMesh. It moves its own
// transform straight toward the destination at speed and turns toward where it goes.
namespace UnityEngine.AI;

public class NavMeshAgent : Behaviour
{
    public float speed = 3.5f;
    public float angularSpeed = 120f;
    public bool isStopped;
    private Vector3 target;

    public Vector3 velocity { get; set; }
    public bool hasPath { get; private set; }
    public Vector3 destination { get => hasPath ? target : transform.position; set => SetDestination(value); }
    public Vector3 desiredVelocity => hasPath && !isStopped && target != transform.position
        ? (target - transform.position).normalized * speed
        : Vector3.zero;
    public void ResetPath() => (hasPath, velocity) = (false, Vector3.zero);

    public bool SetDestination(Vector3 target)
    {
        (this.target, hasPath) = (target, true);
        return true;
    }

    // Up to speed * deltaTime a frame, stopping at the destination.
    private void Update()
    {
        float dt = Time.deltaTime;
        Vector3 to = target - transform.position;
        float step = hasPath && !isStopped ? Mathf.Min(speed * dt, to.magnitude) : 0f;
        Vector3 move = to.normalized * step;
        transform.position += move;
        velocity = dt > 0f ? move / dt : Vector3.zero;
        var flat = new Vector3(move.x, 0f, move.z);
        if (flat.sqrMagnitude > 1e-10f)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
        }
    }
}
