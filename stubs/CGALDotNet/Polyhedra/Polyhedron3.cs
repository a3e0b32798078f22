// Stand-in for CGALDotNet's Polyhedron3<K> (CGAL's polyhedral surface, not available here).

using CGALDotNetGeometry.Numerics;

namespace CGALDotNet.Polyhedra
{
    /// <summary>A triangle mesh: points and three point indices per triangle.</summary>
    public sealed class Polyhedron3<K> where K : CGALKernel, new()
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
}
