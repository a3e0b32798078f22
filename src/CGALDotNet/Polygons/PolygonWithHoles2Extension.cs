/*
 * Builds a Unity GameObject with a mesh from a polygon with holes, with no simplicity check first.
 * The triangulation indices are paired with the points that GetAllPoints collects, in that list's
 * order. Each triangle's winding is reversed before ExtensionHelper creates the mesh and object.
 */
using System.Collections.Generic;
using UnityEngine;
using CGALDotNetGeometry.Numerics;

namespace CGALDotNet.Polygons
{
	public static class PolygonWithHoles2Extension
	{
        public static GameObject ToUnityMesh(this PolygonWithHoles2 poly, string name, Vector3 position, Material material)
        {
            var indices = new List<int>();

            poly.Triangulate(indices);

            var vertices = new List<Point2d>();
			poly.GetAllPoints(vertices);

            var mesh = ExtensionHelper.CreateMesh(vertices.ToArray(), ToArrayAndFlip(indices));

            return ExtensionHelper.CreateGameobject(name, mesh, position, material);
        }
  
        private static int[] ToArrayAndFlip(List<int> indices)
        {
            var indiceArray = new int[indices.Count];

            // Swapping the first and third index of every triple turns (0, 1, 2) into (2, 1, 0).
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
