// Stand-in for UnityEngine's Mesh and MeshTopology (Unity engine, not rebuilt here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>How the indices of a submesh form primitives.</summary>
    public enum MeshTopology
    {
        Triangles = 0,
        Quads = 2,
        Lines = 3,
        Points = 5
    }

    /// <summary>
    /// Vertex data and per-submesh indices, kept in memory. Index and vertex updates are checked
    /// as Unity does: a change that would leave an index past the vertices is refused with an error.
    /// </summary>
    public sealed class Mesh : Object
    {
        private struct SubMesh
        {
            public int[] Indices;
            public MeshTopology Topology;
        }

        private Vector3[] m_Vertices = new Vector3[0];
        private Vector3[] m_Normals = new Vector3[0];
        private List<SubMesh> m_SubMeshes = new List<SubMesh> { Empty() };
        private Bounds m_Bounds;

        /// <summary>The MeshFilter that made or took this mesh as its own instance (see MeshFilter.mesh).</summary>
        internal MeshFilter m_Owner;

        public Mesh()
        {
        }

        private static SubMesh Empty() => new SubMesh { Indices = new int[0], Topology = MeshTopology.Triangles };

        public int vertexCount => m_Vertices.Length;

        /// <summary>A copy of the vertex positions; setting checks them against the indices.</summary>
        public Vector3[] vertices
        {
            get => (Vector3[])m_Vertices.Clone();
            set => SetVertices(value);
        }

        /// <summary>Indices of every triangle submesh, in submesh order; setting leaves one submesh.</summary>
        public int[] triangles
        {
            get
            {
                var all = new List<int>();
                foreach (var sub in m_SubMeshes)
                {
                    if (sub.Topology == MeshTopology.Triangles)
                    {
                        all.AddRange(sub.Indices);
                    }
                }
                return all.ToArray();
            }
            set
            {
                if (Validate(value, MeshTopology.Triangles))
                {
                    m_SubMeshes = new List<SubMesh> { new SubMesh { Indices = (int[])value.Clone(), Topology = MeshTopology.Triangles } };
                    RecalculateBounds();
                }
            }
        }

        /// <summary>Local-space bounds; recalculated when indices are set or by RecalculateBounds.</summary>
        public Bounds bounds
        {
            get => m_Bounds;
            set => m_Bounds = value;
        }

        public void SetVertices(Vector3[] inVertices)
        {
            int referenced = 0;
            foreach (var sub in m_SubMeshes)
            {
                foreach (int i in sub.Indices)
                {
                    referenced = Math.Max(referenced, i + 1);
                }
            }
            if (inVertices.Length < referenced)
            {
                Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
                return;
            }
            m_Vertices = (Vector3[])inVertices.Clone();
            if (m_Normals.Length != m_Vertices.Length)
            {
                m_Normals = new Vector3[0];
            }
        }

        public void SetVertices(List<Vector3> inVertices) => SetVertices(inVertices.ToArray());

        /// <summary>Sets one submesh's indices; a null array counts as empty.</summary>
        public void SetIndices(int[] indices, MeshTopology topology, int submesh)
        {
            indices = indices ?? new int[0];
            if (submesh < 0 || submesh >= m_SubMeshes.Count)
            {
                Debug.LogError("Failed setting triangles. Submesh index is out of bounds.");
                return;
            }
            if (!Validate(indices, topology))
            {
                return;
            }
            m_SubMeshes[submesh] = new SubMesh { Indices = (int[])indices.Clone(), Topology = topology };
            RecalculateBounds();
        }

        public void SetTriangles(int[] triangles, int submesh) => SetIndices(triangles, MeshTopology.Triangles, submesh);

        public uint GetIndexCount(int submesh) => (uint)m_SubMeshes[submesh].Indices.Length;

        public MeshTopology GetTopology(int submesh) => m_SubMeshes[submesh].Topology;

        /// <summary>Clears vertices and indices.</summary>
        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_SubMeshes = new List<SubMesh> { Empty() };
            m_Bounds = default;
        }

        /// <summary>Bounds of all vertices.</summary>
        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                m_Bounds = default;
                return;
            }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (var v in m_Vertices)
            {
                b.Encapsulate(v);
            }
            m_Bounds = b;
        }

        /// <summary>Per-vertex normals: the area-weighted sum of the adjacent triangles' normals.</summary>
        public void RecalculateNormals()
        {
            var sums = new Vector3[m_Vertices.Length];
            int[] tris = triangles;
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                Vector3 a = m_Vertices[tris[i]];
                Vector3 n = Vector3.Cross(m_Vertices[tris[i + 1]] - a, m_Vertices[tris[i + 2]] - a);
                sums[tris[i]] += n;
                sums[tris[i + 1]] += n;
                sums[tris[i + 2]] += n;
            }
            for (int i = 0; i < sums.Length; i++)
            {
                sums[i] = sums[i].normalized;
            }
            m_Normals = sums;
        }

        /// <summary>A copy of this mesh named "name Instance" (what MeshFilter.mesh hands out).</summary>
        internal Mesh Instantiate()
        {
            var copy = new Mesh
            {
                m_Vertices = (Vector3[])m_Vertices.Clone(),
                m_Normals = (Vector3[])m_Normals.Clone(),
                m_SubMeshes = new List<SubMesh>(m_SubMeshes),
                m_Bounds = m_Bounds
            };
            copy.name = name + " Instance";
            return copy;
        }

        /// <summary>Unity's checks: whole primitives only, and no index past the vertices.</summary>
        private bool Validate(int[] indices, MeshTopology topology)
        {
            int per = topology == MeshTopology.Triangles ? 3 : topology == MeshTopology.Quads ? 4 : topology == MeshTopology.Lines ? 2 : 1;
            if (indices.Length % per != 0)
            {
                Debug.LogError("Failed setting triangles. The number of supplied indices must be a multiple of " + per + ".");
                return false;
            }
            foreach (int i in indices)
            {
                if (i < 0 || i >= m_Vertices.Length)
                {
                    Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices. IndexCount: "
                        + indices.Length + ", VertexCount: " + m_Vertices.Length);
                    return false;
                }
            }
            return true;
        }
    }
}
