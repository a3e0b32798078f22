// Stand-in for CGALDotNet's SurfaceMesh3<K> (CGAL's Surface_mesh, not available here).

using CGALDotNetGeometry.Numerics;

namespace CGALDotNet.Polyhedra
{
    /// <summary>A triangle mesh: points and three point indices per triangle.</summary>
    public sealed class SurfaceMesh3<K> where K : CGALKernel, new()
    {
        readonly TriangleMeshData _data = new TriangleMeshData();

        public int VertexCount => _data.Points.Length;

        public int FaceCount => _data.Triangles.Length / 3;

        /// <summary>Replaces the mesh with the first pointsCount points and the first triangleCount indices.</summary>
        public void CreateTriangleMesh(Point3d[] points, int pointsCount, int[] triangles, int triangleCount)
        {
            _data.Set(points, pointsCount, triangles, triangleCount);
        }
    }

    /// <summary>The arrays both mesh classes keep.</summary>
    internal sealed class TriangleMeshData
    {
        internal Point3d[] Points = new Point3d[0];
        internal int[] Triangles = new int[0];

        internal void Set(Point3d[] points, int pointsCount, int[] triangles, int triangleCount)
        {
            Points = new Point3d[pointsCount];
            System.Array.Copy(points, Points, pointsCount);
            Triangles = new int[triangleCount];
            System.Array.Copy(triangles, Triangles, triangleCount);
        }
    }
}
