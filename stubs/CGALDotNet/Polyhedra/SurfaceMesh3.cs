// Stand-in for CGALDotNet's SurfaceMesh3<K> (CGAL's Surface_mesh, not available here).

using CGALDotNetGeometry.Numerics;

namespace CGALDotNet.Polyhedra
{
    /// <summary>A triangle mesh; nothing reads it back, so nothing is kept.</summary>
    public sealed class SurfaceMesh3<K> where K : CGALKernel, new()
    {
        public void CreateTriangleMesh(Point3d[] points, int pointsCount, int[] triangles, int triangleCount)
        {
        }
    }
}
