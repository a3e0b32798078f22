/*
 * Turns a simple 2D polygon into a Unity GameObject with a triangulated mesh. It fills an index
 * list from the triangulation, copies the polygon's points into an array and reverses the winding
 * of every triangle. ExtensionHelper then builds the mesh and the object from the points and
 * indices.
 */
using CGALDotNetGeometry.Numerics;
using System.Collections.Generic;
using UnityEngine;

namespace CGALDotNet.Polygons
{
    public static class Polygon2Extension
    {
        public static GameObject ToUnityMesh(this Polygon2 poly, string name, Vector3 position, Material material)
        {
            // A polygon that is not simple gets no mesh: the caller receives an empty GameObject
            // with the given name and a log message.
            if(!poly.IsSimple)
            {
                Debug.Log("Polygon is not simple");
                return new GameObject(name);
            }

            var indices = new List<int>();
            poly.Triangulate(indices);

            var vertices = new Point2d[poly.Count];
            poly.GetPoints(vertices, vertices.Length);

            var mesh = ExtensionHelper.CreateMesh<Point2d>(vertices, ToArrayAndFlip(indices));

            return ExtensionHelper.CreateGameobject(name, mesh, position, material);
        }

        private static int[] ToArrayAndFlip(List<int> indices)
        {
            var indiceArray = new int[indices.Count];

            // Each triple has its first and third index swapped, so triangle (4, 7, 9) becomes (9,
            // 7, 4) and faces the other way.
            for (var i = 0; i < indiceArray.Length / 3; i++)
            {
                indiceArray[i * 3 + 2] = indices[i * 3];
                indiceArray[i * 3 + 1] = indices[i * 3 + 1];
                indiceArray[i * 3] = indices[i * 3 + 2];
            }

            return indiceArray;
        }
    }
}
