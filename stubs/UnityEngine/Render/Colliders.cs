// Stand-in for UnityEngine's Collider, BoxCollider, MeshCollider and Rigidbody (Unity engine, not rebuilt here).
namespace UnityEngine
{
    /// <summary>Base class of colliders; Physics.Raycast tests the enabled ones on active GameObjects.</summary>
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>Trigger colliders are still hit by raycasts (Unity's default query setting).</summary>
        public bool isTrigger { get; set; }

        /// <summary>World-space axis-aligned bounds; empty at the origin when disabled or inactive.</summary>
        public Bounds bounds =>
            enabled && gameObject.activeInHierarchy ? WorldBounds() : new Bounds(Vector3.zero, Vector3.zero);

        internal abstract Bounds WorldBounds();

        /// <summary>Nearest front-facing entry of a ray (unit direction) within maxDistance.</summary>
        internal abstract bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit);
    }

    /// <summary>An oriented box in the collider's transform (center and size in local space).</summary>
    public class BoxCollider : Collider
    {
        private Vector3 m_Center;
        private Vector3 m_Size;
        private bool m_Fitted;

        public Vector3 center
        {
            get { Fit(); return m_Center; }
            set { Fit(); m_Center = value; }
        }

        public Vector3 size
        {
            get { Fit(); return m_Size; }
            set { Fit(); m_Size = value; }
        }

        /// <summary>
        /// As Unity does when the collider is added, the box starts fitted to the MeshFilter's mesh
        /// bounds (a unit cube without a mesh); done on first use here.
        /// </summary>
        private void Fit()
        {
            if (m_Fitted)
            {
                return;
            }
            m_Fitted = true;
            Mesh mesh = GetComponent<MeshFilter>()?.sharedMesh;
            if (mesh != null)
            {
                m_Center = mesh.bounds.center;
                m_Size = mesh.bounds.size;
            }
            else
            {
                m_Center = Vector3.zero;
                m_Size = Vector3.one;
            }
        }

        internal override Bounds WorldBounds() =>
            RenderMath.TransformBounds(new Bounds(center, size), transform.localToWorldMatrix);

        internal override bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            Matrix4x4 toLocal = transform.localToWorldMatrix.inverse;
            Vector3 o = toLocal.MultiplyPoint3x4(origin);
            Vector3 d = toLocal.MultiplyVector(direction);
            Vector3 half = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)) * 0.5f;
            Vector3 min = center - half;
            Vector3 max = center + half;

            // Slab test; the local ray parameter equals the world distance because the map is linear.
            float tEnter = float.NegativeInfinity;
            float tExit = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i];
                float t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                }
                if (t1 > tEnter)
                {
                    tEnter = t1;
                    axis = i;
                }
                tExit = Mathf.Min(tExit, t2);
            }
            // A ray that starts inside the box does not hit it, as in Unity.
            if (axis < 0 || tEnter > tExit || tEnter <= 0f || tEnter > maxDistance)
            {
                return false;
            }
            hit = new RaycastHit(origin + direction * tEnter, tEnter, this);
            return true;
        }
    }

    /// <summary>A triangle-mesh collider: sharedMesh (or the MeshFilter's mesh when unset) in world space.</summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        private Mesh UsedMesh => sharedMesh != null ? sharedMesh : GetComponent<MeshFilter>()?.sharedMesh;

        internal override Bounds WorldBounds()
        {
            Mesh mesh = UsedMesh;
            if (mesh == null || mesh.vertexCount == 0)
            {
                return new Bounds(transform.position, Vector3.zero);
            }
            Matrix4x4 m = transform.localToWorldMatrix;
            Vector3[] vertices = mesh.vertices;
            var b = new Bounds(m.MultiplyPoint3x4(vertices[0]), Vector3.zero);
            foreach (var v in vertices)
            {
                b.Encapsulate(m.MultiplyPoint3x4(v));
            }
            return b;
        }

        internal override bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            Mesh mesh = UsedMesh;
            if (mesh == null)
            {
                return false;
            }
            Matrix4x4 m = transform.localToWorldMatrix;
            // A mirroring transform flips the winding; swap two corners to keep the front side.
            bool mirrored = m.determinant < 0f;
            Vector3[] vertices = mesh.vertices;
            int[] triangles = mesh.triangles;
            float best = maxDistance;
            bool found = false;
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                Vector3 a = m.MultiplyPoint3x4(vertices[triangles[i]]);
                Vector3 b = m.MultiplyPoint3x4(vertices[triangles[mirrored ? i + 2 : i + 1]]);
                Vector3 c = m.MultiplyPoint3x4(vertices[triangles[mirrored ? i + 1 : i + 2]]);
                if (RenderMath.RayTriangle(origin, direction, a, b, c, out float t) && t <= best)
                {
                    best = t;
                    found = true;
                    hit = new RaycastHit(origin + direction * t, t, this);
                }
            }
            return found;
        }
    }

    /// <summary>Physics body; only the kinematic flag is kept (no simulation runs).</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }
}
