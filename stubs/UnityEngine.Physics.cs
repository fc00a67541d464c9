// Stand-in for the Unity engine's physics queries (UnityEngine.Physics, colliders, LayerMask): sphere
// colliders only, found by real ray and sphere-sweep geometry; nothing is simulated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider.transform;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public static int NameToLayer(string layerName) => Host.Layers.TryGetValue(layerName, out int layer) ? layer : -1;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>The nearest collider the ray meets within maxDistance; a ray that starts inside one misses it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = Cast(origin, 0, direction, maxDistance, layerMask).OrderBy(h => h.distance).ToArray();
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) =>
            Cast(origin, radius, direction, maxDistance, layerMask).ToArray();

        static IEnumerable<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 dir = direction.normalized;
            foreach (SphereCollider c in Host.all.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components.OfType<SphereCollider>()).ToList())
            {
                Vector3 center = c.transform.position, oc = center - origin;
                float r = c.radius + radius, along = Vector3.Dot(oc, dir), off = oc.sqrMagnitude - along * along;
                if (off > r * r) continue;
                float distance = along - System.MathF.Sqrt(r * r - off);
                if (distance < 0)
                {
                    if (radius == 0 || oc.sqrMagnitude > r * r) continue;
                    // A sphere that overlaps at the start gets distance 0 as in Unity, but its
                    // point below is still worked out as a surface point, where Unity's
                    // SphereCastAll gives the zero vector.
                    distance = 0;
                }
                if (distance > maxDistance) continue;
                Vector3 sweep = origin + dir * distance;
                yield return new RaycastHit { collider = c, distance = distance, point = center + (sweep - center).normalized * c.radius };
            }
        }
    }
}
