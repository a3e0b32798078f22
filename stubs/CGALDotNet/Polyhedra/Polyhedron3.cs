// Stand-in for CGALDotNet's Polyhedron3<K> (CGAL's polyhedral surface, not available here).

using CGALDotNetGeometry.Numerics;

namespace CGALDotNet.Polyhedra
{
    /// <summary>A triangle mesh; nothing reads it back, so nothing is kept.</summary>
    public sealed class Polyhedron3<K> where K : CGALKernel, new()
    {
        public void CreateTriangleMesh(Point3d[] points, int pointsCount, int[] triangles, int triangleCount)
        {
        }
    }
}
