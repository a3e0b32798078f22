// Stand-in for CGALDotNet's Triangulation2<K> (CGAL's 2D triangulation, not available here).

using System.Collections.Generic;
using CGALDotNet.Polygons;
using CGALDotNetGeometry.Numerics;
using CGALDotNetGeometry.Shapes;

namespace CGALDotNet.Triangulations
{
    /// <summary>
    /// Triangulation of a point set: the triangles cover the convex hull of the points and use
    /// only those points (repeats count once). Built by inserting the points in x-then-y order
    /// and joining each new point to every hull edge it sees.
    /// </summary>
    public sealed class Triangulation2<K> where K : CGALKernel, new()
    {
        readonly List<Triangle2d> _triangles = new List<Triangle2d>();

        public Triangulation2(Point2d[] points)
        {
            var pts = new List<Point2d>(points);
            pts.Sort((a, b) => a.x != b.x ? a.x.CompareTo(b.x) : a.y.CompareTo(b.y));
            for (int i = pts.Count - 1; i > 0; i--)
            {
                if (pts[i].x == pts[i - 1].x && pts[i].y == pts[i - 1].y) pts.RemoveAt(i);
            }

            // The leading points may all lie on one line; the first point off it starts the area.
            int k = 2;
            while (k < pts.Count && PolygonGeometry.Orient(pts[0], pts[1], pts[k]) == 0) k++;
            if (k >= pts.Count) return;

            bool left = PolygonGeometry.Orient(pts[0], pts[k - 1], pts[k]) > 0;
            var hull = new List<Point2d>();
            for (int i = 0; i < k - 1; i++) AddTriangle(pts[i], pts[i + 1], pts[k]);
            if (left)
            {
                hull.AddRange(pts.GetRange(0, k + 1));
            }
            else
            {
                hull.Add(pts[0]);
                hull.Add(pts[k]);
                for (int i = k - 1; i > 0; i--) hull.Add(pts[i]);
            }

            for (int n = k + 1; n < pts.Count; n++) Insert(hull, pts[n]);
        }

        public int TriangleCount => _triangles.Count;

        public Triangle2d GetTriangle(int index)
        {
            return _triangles[index];
        }

        /// <summary>
        /// q lies outside the counter-clockwise hull, so the edges it sees form one run; each
        /// gets a triangle with q, and q replaces the run's inner corners.
        /// </summary>
        void Insert(List<Point2d> hull, Point2d q)
        {
            int m = hull.Count;
            bool Sees(int edge) => PolygonGeometry.Orient(hull[edge], hull[(edge + 1) % m], q) < 0;
            int s = 0;
            while (!(Sees(s) && !Sees((s + m - 1) % m))) s++;
            int e = s;
            while (Sees(e % m))
            {
                AddTriangle(hull[e % m], q, hull[(e + 1) % m]);
                e++;
            }
            // Rotated to start at the run's last corner: that corner, on round to its first, then q.
            var next = new List<Point2d>();
            for (int i = e; i <= s + m; i++) next.Add(hull[i % m]);
            next.Add(q);
            hull.Clear();
            hull.AddRange(next);
        }

        /// <summary>Stores the triangle counter-clockwise.</summary>
        void AddTriangle(Point2d a, Point2d b, Point2d c)
        {
            _triangles.Add(PolygonGeometry.Orient(a, b, c) > 0 ? new Triangle2d(a, b, c) : new Triangle2d(a, c, b));
        }
    }
}
