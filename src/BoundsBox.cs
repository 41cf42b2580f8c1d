using UnityEngine;

namespace ZenmerexGame.BoundsBox
{
    /// <summary>
    /// A box of the given size around its transform, used to aim at the nearest part of a ship.
    /// </summary>
    public class BoundsBox : MonoBehaviour
    {
        public Vector3 size = Vector3.one;

        public Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 local = transform.InverseTransformPoint(point);
            local.x = Mathf.Clamp(local.x, -size.x / 2, size.x / 2);
            local.y = Mathf.Clamp(local.y, -size.y / 2, size.y / 2);
            local.z = Mathf.Clamp(local.z, -size.z / 2, size.z / 2);
            return transform.TransformPoint(local);
        }
    }
}
