// Stand-in for CGALDotNet's PolygonPartition2<K> (CGAL's convex partition, not available here).

using System;
using System.Collections.Generic;
using CGALDotNetGeometry.Numerics;

namespace CGALDotNet.Polygons
{
    /// <summary>Cuts a simple counter-clockwise polygon into convex pieces.</summary>
    public sealed class PolygonPartition2<K> where K : CGALKernel, new()
    {
        public static PolygonPartition2<K> Instance { get; } = new PolygonPartition2<K>();

        /// <summary>
        /// Appends convex, counter-clockwise pieces covering the polygon. Pieces use only the
        /// polygon's own points, copied exactly. Throws InvalidOperationException when the
        /// polygon is not simple or not counter-clockwise.
        /// </summary>
        public void Partition(Polygon2<K> polygon, List<Polygon2<K>> results)
        {
            if (!polygon.IsSimple) throw new InvalidOperationException("Polygon must be simple.");
            if (!polygon.IsCounterClockwise) throw new InvalidOperationException("Polygon must be counter-clockwise.");

            foreach (List<int> piece in PolygonGeometry.ConvexPieces(polygon.Points))
            {
                var points = new Point2d[piece.Count];
                for (int i = 0; i < points.Length; i++) points[i] = polygon.Points[piece[i]];
                results.Add(new Polygon2<K>(points));
            }
        }
    }
}
