// Stand-in for CGALDotNet's PolygonWithHoles2 (CGALDotNet, not available here).

using System.Collections.Generic;
using CGALDotNetGeometry.Numerics;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate.Polygon;
using NetTopologySuite.Triangulate.Tri;

namespace CGALDotNet.Polygons
{
    /// <summary>A boundary loop with hole loops inside it.</summary>
    public abstract class PolygonWithHoles2
    {
        internal Point2d[] Boundary;
        internal List<Point2d[]> Holes = new List<Point2d[]>();

        /// <summary>Appends the boundary points, then each hole's points, in stored order.</summary>
        public void GetAllPoints(List<Point2d> points)
        {
            points.AddRange(Boundary);
            foreach (Point2d[] hole in Holes) points.AddRange(hole);
        }

        /// <summary>
        /// Appends three indices per triangle into the GetAllPoints list, each triangle
        /// counter-clockwise. The triangles cover the boundary minus the holes and use only
        /// the stored points (NetTopologySuite's polygon triangulator does the work).
        /// </summary>
        public void Triangulate(List<int> indices)
        {
            var all = new List<Point2d>();
            GetAllPoints(all);
            var index = new Dictionary<(double, double), int>();
            for (int i = all.Count - 1; i >= 0; i--) index[(all[i].x, all[i].y)] = i;

            var factory = new GeometryFactory();
            var holes = new LinearRing[Holes.Count];
            for (int h = 0; h < holes.Length; h++) holes[h] = factory.CreateLinearRing(ToRing(Holes[h]));
            var polygon = factory.CreatePolygon(factory.CreateLinearRing(ToRing(Boundary)), holes);

            foreach (Tri tri in new PolygonTriangulator(polygon).GetTriangles())
            {
                Coordinate a = tri.GetCoordinate(0), b = tri.GetCoordinate(1), c = tri.GetCoordinate(2);
                if (!index.TryGetValue((a.X, a.Y), out int ia) || !index.TryGetValue((b.X, b.Y), out int ib)
                    || !index.TryGetValue((c.X, c.Y), out int ic)) continue;
                double turn = PolygonGeometry.Orient(all[ia], all[ib], all[ic]);
                if (turn == 0) continue;
                indices.Add(ia);
                indices.Add(turn > 0 ? ib : ic);
                indices.Add(turn > 0 ? ic : ib);
            }
        }

        static Coordinate[] ToRing(Point2d[] points)
        {
            var ring = new Coordinate[points.Length + 1];
            for (int i = 0; i < points.Length; i++) ring[i] = new Coordinate(points[i].x, points[i].y);
            ring[points.Length] = ring[0];
            return ring;
        }
    }
}
