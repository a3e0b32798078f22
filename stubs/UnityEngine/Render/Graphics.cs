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
            public Mesh Mesh;
            public MeshTopology Topology;
            /// <summary>Vertices per instance (procedural) or indices per instance (indirect arguments).</summary>
            public int VertexCount;
            public int InstanceCount;
            /// <summary>A copy of the property block's values at the time of the call.</summary>
            public MaterialPropertyBlock Properties;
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
                Topology = topology,
                VertexCount = vertexCount,
                InstanceCount = instanceCount,
                Properties = properties != null ? new MaterialPropertyBlock(properties) : null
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
                Mesh = mesh,
                Topology = mesh.GetTopology(submeshIndex),
                VertexCount = args != null ? (int)args[first] : 0,
                InstanceCount = args != null ? (int)args[first + 1] : 0,
                Properties = properties != null ? new MaterialPropertyBlock(properties) : null
            });
        }
    }

    /// <summary>Immediate-mode drawing; nothing is drawn.</summary>
    public static class GL
    {
        public const int LINES = 1;
        public const int LINE_STRIP = 2;
        public const int TRIANGLES = 4;

        public static void Begin(int mode)
        {
        }

        public static void End()
        {
        }

        public static void Color(Color c)
        {
        }

        public static void Vertex3(float x, float y, float z)
        {
        }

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
