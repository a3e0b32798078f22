// Stand-in for UnityEngine's Graphics, GL, QualitySettings, SystemInfo and Animator (Unity engine, not rebuilt here).
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    /// <summary>Draw calls; nothing is drawn, each call is recorded in Draws.</summary>
    public static class Graphics
    {
        /// <summary>One recorded draw call.</summary>
        public sealed class DrawCall
        {
            /// <summary>"DrawProcedural" or "DrawMeshInstancedIndirect".</summary>
            public string Method;
            public Material Material;
            public Mesh Mesh;
            public int SubMeshIndex;
            public MeshTopology Topology;
            /// <summary>Vertices per instance (procedural) or indices per instance (indirect arguments).</summary>
            public int VertexCount;
            public int InstanceCount;
            public Bounds Bounds;
            /// <summary>A copy of the property block's values at the time of the call.</summary>
            public MaterialPropertyBlock Properties;
            public ShadowCastingMode CastShadows;
            public bool ReceiveShadows;
            public int Layer;
            public Camera Camera;
        }

        /// <summary>Every draw call so far, in order; the host or a test may clear it.</summary>
        public static readonly List<DrawCall> Draws = new List<DrawCall>();

        public static void DrawProcedural(Material material, Bounds bounds, MeshTopology topology, int vertexCount,
            int instanceCount = 1, Camera camera = null, MaterialPropertyBlock properties = null,
            ShadowCastingMode castShadows = ShadowCastingMode.On, bool receiveShadows = true, int layer = 0)
        {
            Draws.Add(new DrawCall
            {
                Method = nameof(DrawProcedural),
                Material = material,
                Topology = topology,
                VertexCount = vertexCount,
                InstanceCount = instanceCount,
                Bounds = bounds,
                Properties = properties != null ? new MaterialPropertyBlock(properties) : null,
                CastShadows = castShadows,
                ReceiveShadows = receiveShadows,
                Layer = layer,
                Camera = camera
            });
        }

        /// <summary>
        /// Instanced mesh draw whose counts come from bufferWithArgs (uints at argsOffset bytes:
        /// index count per instance, instance count, ...), read at the time of the call.
        /// </summary>
        public static void DrawMeshInstancedIndirect(Mesh mesh, int submeshIndex, Material material, Bounds bounds,
            ComputeBuffer bufferWithArgs, int argsOffset = 0, MaterialPropertyBlock properties = null,
            ShadowCastingMode castShadows = ShadowCastingMode.On, bool receiveShadows = true, int layer = 0,
            Camera camera = null, LightProbeUsage lightProbeUsage = LightProbeUsage.BlendProbes)
        {
            int first = argsOffset / sizeof(uint);
            var args = bufferWithArgs.m_Data as uint[];
            Draws.Add(new DrawCall
            {
                Method = nameof(DrawMeshInstancedIndirect),
                Material = material,
                Mesh = mesh,
                SubMeshIndex = submeshIndex,
                Topology = mesh.GetTopology(submeshIndex),
                VertexCount = args != null ? (int)args[first] : 0,
                InstanceCount = args != null ? (int)args[first + 1] : 0,
                Bounds = bounds,
                Properties = properties != null ? new MaterialPropertyBlock(properties) : null,
                CastShadows = castShadows,
                ReceiveShadows = receiveShadows,
                Layer = layer,
                Camera = camera
            });
        }
    }

    /// <summary>Immediate-mode drawing; each Begin..End is recorded in Batches with its vertices.</summary>
    public static class GL
    {
        public const int LINES = 1;
        public const int LINE_STRIP = 2;
        public const int TRIANGLES = 4;
        public const int QUADS = 7;

        /// <summary>One Begin..End block.</summary>
        public sealed class Batch
        {
            /// <summary>LINES, LINE_STRIP, TRIANGLES or QUADS.</summary>
            public int Mode;
            /// <summary>The material of the last Material.SetPass.</summary>
            public Material Material;
            /// <summary>The camera being rendered (Camera.current) at Begin.</summary>
            public Camera Camera;
            public readonly List<Vector3> Vertices = new List<Vector3>();
            /// <summary>The current GL colour of each vertex.</summary>
            public readonly List<Color> Colors = new List<Color>();
        }

        /// <summary>Every finished batch so far, in order; the host or a test may clear it.</summary>
        public static readonly List<Batch> Batches = new List<Batch>();

        internal static Material s_Material;
        private static Batch s_Open;
        private static Color s_Color = UnityEngine.Color.white;

        public static void Begin(int mode) =>
            s_Open = new Batch { Mode = mode, Material = s_Material, Camera = Camera.current };

        public static void End()
        {
            if (s_Open != null)
            {
                Batches.Add(s_Open);
                s_Open = null;
            }
        }

        /// <summary>Sets the colour of the following vertices.</summary>
        public static void Color(Color c) => s_Color = c;

        /// <summary>Adds a vertex to the open batch (ignored outside Begin..End).</summary>
        public static void Vertex(Vector3 v)
        {
            s_Open?.Vertices.Add(v);
            s_Open?.Colors.Add(s_Color);
        }

        public static void Vertex3(float x, float y, float z) => Vertex(new Vector3(x, y, z));

        /// <summary>Saves the GL matrices; no GL matrix is ever changed here, so there is nothing to keep.</summary>
        public static void PushMatrix()
        {
        }

        /// <summary>Restores the matrices saved by PushMatrix.</summary>
        public static void PopMatrix()
        {
        }
    }

    /// <summary>Quality settings the scripts set.</summary>
    public static class QualitySettings
    {
        /// <summary>Vertical syncs between frames (0 = off).</summary>
        public static int vSyncCount { get; set; } = 1;
    }

    /// <summary>What the (stand-in) graphics device supports.</summary>
    public static class SystemInfo
    {
        public static bool supportsInstancing => true;

        public static bool supportsComputeShaders => true;
    }

    /// <summary>Animation controller component; the project only looks it up.</summary>
    public class Animator : Behaviour
    {
    }
}
