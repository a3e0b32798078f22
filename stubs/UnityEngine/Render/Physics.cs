// Stand-in for UnityEngine's Physics raycasts and RaycastHit (Unity engine, not rebuilt here).
namespace UnityEngine
{
    /// <summary>Result of a raycast; a default value (no hit) has a null collider and transform.</summary>
    public struct RaycastHit
    {
        private Vector3 m_Point;
        private float m_Distance;
        private Collider m_Collider;

        internal RaycastHit(Vector3 point, float distance, Collider collider)
        {
            m_Point = point;
            m_Distance = distance;
            m_Collider = collider;
        }

        public Vector3 point => m_Point;

        public float distance => m_Distance;

        public Collider collider => m_Collider;

        /// <summary>The hit collider's Transform.</summary>
        public Transform transform => m_Collider != null ? m_Collider.transform : null;
    }

    /// <summary>Scene queries against the colliders of the scene (no simulation).</summary>
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) =>
            Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);

        /// <summary>
        /// Nearest hit among enabled colliders on active GameObjects whose layer is in layerMask.
        /// Rays starting inside a box and back faces of mesh triangles are not hit, as in Unity.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 direction = ray.direction.normalized;
            if (direction == Vector3.zero)
            {
                return false;
            }
            float best = maxDistance;
            bool found = false;
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                if (collider.Raycast(ray.origin, direction, best, out RaycastHit hit) && (!found || hit.distance < best))
                {
                    best = hit.distance;
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }
    }

    /// <summary>Geometry helpers shared by the rendering and physics stand-ins.</summary>
    internal static class RenderMath
    {
        /// <summary>World AABB of a local box under a matrix (its eight corners transformed).</summary>
        internal static Bounds TransformBounds(Bounds local, Matrix4x4 m)
        {
            Vector3 min = local.min;
            Vector3 max = local.max;
            var result = new Bounds(m.MultiplyPoint3x4(min), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                var corner = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
                result.Encapsulate(m.MultiplyPoint3x4(corner));
            }
            return result;
        }

        /// <summary>
        /// Möller–Trumbore ray/triangle test against the front side only: the front is where
        /// Cross(b - a, c - a) points (clockwise winding seen from the front, Unity's convention).
        /// </summary>
        internal static bool RayTriangle(Vector3 origin, Vector3 direction, Vector3 a, Vector3 b, Vector3 c, out float t)
        {
            t = 0f;
            Vector3 e1 = b - a;
            Vector3 e2 = c - a;
            if (Vector3.Dot(Vector3.Cross(e1, e2), direction) >= 0f)
            {
                return false;
            }
            Vector3 p = Vector3.Cross(direction, e2);
            float det = Vector3.Dot(e1, p);
            float inv = 1f / det;
            Vector3 s = origin - a;
            float u = Vector3.Dot(s, p) * inv;
            if (u < 0f || u > 1f)
            {
                return false;
            }
            Vector3 q = Vector3.Cross(s, e1);
            float v = Vector3.Dot(direction, q) * inv;
            if (v < 0f || u + v > 1f)
            {
                return false;
            }
            t = Vector3.Dot(e2, q) * inv;
            return t > 0f;
        }
    }
}
