// Stand-in for CGALDotNet's Polygon2 and Polygon2<K> (CGALDotNet, a C# wrapper of CGAL, not available here).

using System;
using System.Collections.Generic;
using CGALDotNetGeometry.Numerics;

namespace CGALDotNet.Polygons
{
    /// <summary>A closed 2D loop of points, kept exactly as given.</summary>
    public abstract class Polygon2
    {
        internal Point2d[] Points;

        internal Polygon2(Point2d[] points)
        {
            Points = (Point2d[])points.Clone();
        }

        /// <summary>Number of points.</summary>
        public int Count => Points.Length;

        public Point2d this[int index] => Points[index];

        /// <summary>At least three distinct points and no edges meeting except neighbours at their shared point.</summary>
        public bool IsSimple => PolygonGeometry.IsSimple(Points);

        /// <summary>Shoelace area, positive for a counter-clockwise loop.</summary>
        public double SignedArea => PolygonGeometry.SignedArea(Points);

        public bool IsCounterClockwise => SignedArea > 0;

        /// <summary>Copies the first count points into points.</summary>
        public void GetPoints(Point2d[] points, int count)
        {
            Array.Copy(Points, points, count);
        }

        /// <summary>
        /// Appends three indices into this polygon's points per triangle (ear clipping, each
        /// triangle counter-clockwise). Meant for simple polygons of either orientation.
        /// </summary>
        public void Triangulate(List<int> indices)
        {
            indices.AddRange(PolygonGeometry.EarClip(Points));
        }
    }

    /// <summary>A polygon in kernel K.</summary>
    public sealed class Polygon2<K> : Polygon2 where K : CGALKernel, new()
    {
        public Polygon2(Point2d[] points) : base(points)
        {
        }
    }
}
