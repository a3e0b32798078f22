using UnityEngine;

namespace CGALDotNetGeometry.Numerics
{
    /// <summary>
    /// Builds Unity meshes and GameObjects from CGAL results.
    /// </summary>
    public static class ExtensionHelper
    {
        /// <summary>
        /// A triangle mesh from 2D points, placed in the XY plane, and three indices per triangle.
        /// </summary>
        public static Mesh CreateMesh<T>(T[] points, int[] indices)
        {
            var vertices = new Vector3[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                vertices[i] = ((Point2d)(object)points[i]).ToUnityVector3();
            }

            var mesh = new Mesh();
            mesh.SetVertices(vertices);
            mesh.SetTriangles(indices, 0);
            return mesh;
        }

        /// <summary>
        /// A new GameObject at the given position that draws the mesh with the material.
        /// </summary>
        public static GameObject CreateGameobject(string name, Mesh mesh, Vector3 position, Material material)
        {
            var go = new GameObject(name);
            go.transform.position = position;
            go.AddComponent<MeshFilter>().mesh = mesh;
            go.AddComponent<MeshRenderer>().material = material;
            return go;
        }
    }
}
