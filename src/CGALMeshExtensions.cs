/*
 * Builds a CGAL Polyhedron3 or SurfaceMesh3 from a Unity Mesh's vertex and triangle index arrays,
 * leaving the result empty when either array is empty.
 */
using CGALDotNet.Polyhedra;
using CGALDotNetGeometry.Numerics;
using UnityEngine;

public static class CGALMeshExtensions
{
  public static Polyhedron3<K> ToCGALPolyhedron3<K>(this Mesh mesh)
      where K : CGALDotNet.CGALKernel, new()
  {
    int[] tris = mesh.triangles;
    Point3d[] pts = mesh.vertices.ToCGALPoint3d();

    var poly3 = new Polyhedron3<K>();

    if (pts.Length != 0 && tris.Length != 0)
        poly3.CreateTriangleMesh(pts, pts.Length, tris, tris.Length);

    return poly3;
  }

  public static SurfaceMesh3<K> ToCGALSurfaceMesh3<K>(this Mesh mesh)
      where K : CGALDotNet.CGALKernel, new()
  {
    int[] tris = mesh.triangles;
    Point3d[] pts = mesh.vertices.ToCGALPoint3d();

    var sm3 = new SurfaceMesh3<K>();

    if (pts.Length != 0 && tris.Length != 0)
        sm3.CreateTriangleMesh(pts, pts.Length, tris, tris.Length);

    return sm3;
  }
}
