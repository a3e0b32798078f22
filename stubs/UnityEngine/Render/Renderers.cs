// Stand-in for UnityEngine's MeshFilter, Renderer and MeshRenderer (Unity engine, not rebuilt here).
namespace UnityEngine
{
    /// <summary>Holds the mesh a MeshRenderer shows.</summary>
    public sealed class MeshFilter : Component
    {
        private Mesh m_Mesh;

        public Mesh sharedMesh
        {
            get => m_Mesh;
            set => m_Mesh = value;
        }

        /// <summary>
        /// This filter's own mesh: a new one when none is set, or a copy of a mesh that the filter
        /// does not own yet (which then becomes the shared mesh too), as in Unity.
        /// </summary>
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null)
                {
                    m_Mesh = new Mesh { m_Owner = this };
                }
                else if (!ReferenceEquals(m_Mesh.m_Owner, this))
                {
                    m_Mesh = m_Mesh.Instantiate();
                    m_Mesh.m_Owner = this;
                }
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                if (value != null)
                {
                    value.m_Owner = this;
                }
            }
        }
    }

    /// <summary>Base of renderers: enabled flag and materials (nothing is drawn).</summary>
    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                var copy = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
                copy[0] = value;
                m_Materials = copy;
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set => m_Materials = (Material[])value.Clone();
        }

        /// <summary>The first material, first replaced by an instance owned by this renderer (see materials).</summary>
        public Material material
        {
            get
            {
                Material[] all = materials;
                return all.Length > 0 ? all[0] : null;
            }
            set => sharedMaterial = value;
        }

        /// <summary>
        /// Every material, each replaced on first access by a copy named "name (Instance)" that only
        /// this renderer uses; later reads give the same instances. The array is a copy.
        /// </summary>
        public Material[] materials
        {
            get
            {
                var copy = (Material[])m_Materials.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    if (copy[i] != null && !ReferenceEquals(copy[i].m_Owner, this))
                    {
                        copy[i] = new Material(copy[i]) { name = copy[i].name + " (Instance)", m_Owner = this };
                    }
                }
                m_Materials = copy;
                return (Material[])copy.Clone();
            }
            set => sharedMaterials = value;
        }
    }

    /// <summary>Renders the mesh of the GameObject's MeshFilter.</summary>
    public class MeshRenderer : Renderer
    {
    }
}
