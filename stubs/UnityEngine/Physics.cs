// Stand-in for the Unity engine (UnityEngine): rays against sphere colliders, and Camera. No
// physics engine: nothing moves or collides by itself.
namespace UnityEngine;

public struct Ray
{
    private Vector3 o, d;

    public Ray(Vector3 origin, Vector3 direction) => (o, d) = (origin, direction.normalized);
    public Vector3 origin { get => o; set => o = value; }
    public Vector3 direction { get => d; set => d = value.normalized; }
    public Vector3 GetPoint(float distance) => o + d * distance;
    public override string ToString() => "Origin: " + o + ", Dir: " + d;
}

public struct RaycastHit
{
    public Vector3 point { get; set; }
    public float distance { get; set; }
    public Collider collider { get; internal set; }
    public Transform transform => collider != null ? collider.transform : null;
}

public class Collider : Component
{
    public bool enabled = true;
    public bool isTrigger;

    // Distance along the ray to the surface, or -1; a ray starting inside does not hit, as in Unity.
    internal virtual float Hit(Ray ray) => -1f;
}

public class SphereCollider : Collider
{
    public float radius = 0.5f;
    public Vector3 center;

    internal override float Hit(Ray ray)
    {
        Vector3 c = transform.TransformPoint(center), s = transform.lossyScale, oc = ray.origin - c;
        float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        float b = Vector3.Dot(oc, ray.direction), k = oc.sqrMagnitude - r * r;
        return k > 0f && b * b >= k ? -b - Mathf.Sqrt(b * b - k) : -1f;
    }
}

public static class Physics
{
    public const int DefaultRaycastLayers = ~(1 << 2); // all but "Ignore Raycast"

    // Nearest hit on an enabled collider (triggers too) of an active scene object in layerMask.
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
    {
        hitInfo = default;
        foreach (GameObject go in Engine.LiveObjects().FindAll(g => (layerMask & (1 << g.layer)) != 0))
        {
            foreach (Collider col in go.GetComponents<Collider>())
            {
                float d = col.Hit(ray);
                if (col.enabled && d >= 0f && d <= maxDistance && (hitInfo.collider == null || d < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = col };
                }
            }
        }
        return hitInfo.collider != null;
    }

    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);

    public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        => Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);

    public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        => Raycast(ray, out _, maxDistance, layerMask);
}

// A plain perspective camera over the fixed Screen size; fieldOfView is vertical.
public class Camera : Behaviour
{
    public float fieldOfView = 60f;
    public float nearClipPlane = 0.3f;

    public float aspect => (float)Screen.width / Screen.height;
    private float TanHalfFov => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

    // The first enabled Camera on an active scene object tagged "MainCamera".
    public static Camera main
        => Engine.LiveObjects().Find(g => g.CompareTag("MainCamera") && g.GetComponent<Camera>() is { enabled: true })?.GetComponent<Camera>();

    public Ray ScreenPointToRay(Vector3 position)
    {
        var local = new Vector3((position.x / Screen.width * 2f - 1f) * TanHalfFov * aspect, (position.y / Screen.height * 2f - 1f) * TanHalfFov, 1f);
        return new Ray(transform.position + transform.rotation * (local * nearClipPlane), transform.rotation * local);
    }
}
