// Stand-in for the Unity engine: box colliders, rigidbodies and raycasts on axis-aligned boxes.
// Trigger messages are sent by the frame loop (Engine). Written from the callers in src/.
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
    }

    public class Rigidbody : Component { }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>The nearest solid collider on a layer in the mask, skipping one that holds the origin (an origin on its surface hits it at 0).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (var c in Engine.Colliders().Where(c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0).ToList())
            {
                var b = c.bounds;
                Vector3 o = ray.origin, lo = b.min, hi = b.max;
                if (o.x > lo.x && o.x < hi.x && o.y > lo.y && o.y < hi.y && o.z > lo.z && o.z < hi.z) continue;
                float d;
                if (b.IntersectRay(ray, out d) && d <= maxDistance && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
