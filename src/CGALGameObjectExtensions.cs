/*
 * Converts a GameObject's shared mesh to a CGAL polyhedron; when no MeshFilter is present it logs
 * a message and returns an empty polyhedron.
 */
using CGALDotNet.Polyhedra;
using UnityEngine;

public static class CGALGameObjectExtensions
{
  public static Polyhedron3<K> ToCGALPolyhedron3<K>(this GameObject go)
      where K : CGALDotNet.CGALKernel, new()
  {
    MeshFilter mf = go.GetComponent<MeshFilter>();
    if (mf == null)
    {
      Debug.Log("GameObject does not have a mesh filter.");
      return new Polyhedron3<K>();
    }

    Mesh mesh = mf.sharedMesh;
    return mesh.ToCGALPolyhedron3<K>();
  }
}
