// Stand-in for the 2D polygon algorithms CGAL runs under CGALDotNet's polygon classes (not available here).

using System.Collections.Generic;
using CGALDotNetGeometry.Numerics;

namespace CGALDotNet.Polygons
{
    /// <summary>Orientation, simplicity, ear clipping and convex merging on 2D point arrays.</summary>
    internal static class PolygonGeometry
    {
        /// <summary>Twice the signed area of abc: positive when a, b, c turn counter-clockwise.</summary>
        internal static double Orient(Point2d a, Point2d b, Point2d c)
        {
            return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
        }

        /// <summary>Shoelace area, positive for a counter-clockwise loop.</summary>
        internal static double SignedArea(Point2d[] pts)
        {
            double sum = 0;
            for (int i = 0; i < pts.Length; i++)
            {
                Point2d a = pts[i], b = pts[(i + 1) % pts.Length];
                sum += a.x * b.y - b.x * a.y;
            }
            return sum / 2;
        }

        /// <summary>
        /// True when the closed loop has at least three distinct points and no two edges meet
        /// except neighbours at their shared point (a neighbour folding back counts as meeting).
        /// </summary>
        internal static bool IsSimple(Point2d[] pts)
        {
            int n = pts.Length;
            if (n < 3) return false;
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    if (pts[i].x == pts[j].x && pts[i].y == pts[j].y) return false;
                }
            }
            for (int i = 0; i < n; i++)
            {
                Point2d a = pts[i], b = pts[(i + 1) % n], c = pts[(i + 2) % n];
                // Neighbouring edges a-b and b-c overlap when c lies back along b-a.
                if (Orient(a, b, c) == 0 && (a.x - b.x) * (c.x - b.x) + (a.y - b.y) * (c.y - b.y) > 0) return false;
                for (int j = i + 2; j < n; j++)
                {
                    if (i == 0 && j == n - 1) continue;
                    if (SegmentsMeet(a, b, pts[j], pts[(j + 1) % n])) return false;
                }
            }
            return true;
        }

        /// <summary>True when the closed segments pq and rs share at least one point.</summary>
        static bool SegmentsMeet(Point2d p, Point2d q, Point2d r, Point2d s)
        {
            double d1 = Orient(p, q, r), d2 = Orient(p, q, s), d3 = Orient(r, s, p), d4 = Orient(r, s, q);
            if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0))) return true;
            return (d1 == 0 && OnSegment(p, q, r)) || (d2 == 0 && OnSegment(p, q, s))
                || (d3 == 0 && OnSegment(r, s, p)) || (d4 == 0 && OnSegment(r, s, q));
        }

        /// <summary>For a point c collinear with ab: whether it lies within the segment's box.</summary>
        static bool OnSegment(Point2d a, Point2d b, Point2d c)
        {
            return c.x >= System.Math.Min(a.x, b.x) && c.x <= System.Math.Max(a.x, b.x)
                && c.y >= System.Math.Min(a.y, b.y) && c.y <= System.Math.Max(a.y, b.y);
        }

        /// <summary>
        /// Ear-clips a simple loop of either orientation. Returns three indices into pts per
        /// triangle, each triangle counter-clockwise; degenerate leftovers give no triangle.
        /// </summary>
        internal static List<int> EarClip(Point2d[] pts)
        {
            var ring = new List<int>();
            for (int i = 0; i < pts.Length; i++) ring.Add(i);
            if (SignedArea(pts) < 0) ring.Reverse();

            var tris = new List<int>();
            while (ring.Count > 3)
            {
                int m = ring.Count, ear = -1;
                for (int i = 0; i < m && ear < 0; i++)
                {
                    if (IsEar(pts, ring, i)) ear = i;
                }
                if (ear < 0) return tris;
                tris.Add(ring[(ear + m - 1) % m]);
                tris.Add(ring[ear]);
                tris.Add(ring[(ear + 1) % m]);
                ring.RemoveAt(ear);
            }
            if (ring.Count == 3 && Orient(pts[ring[0]], pts[ring[1]], pts[ring[2]]) > 0) tris.AddRange(ring);
            return tris;
        }

        /// <summary>
        /// Corner i of the counter-clockwise ring is an ear when it turns strictly left and no
        /// other ring point lies inside or on the triangle it cuts off.
        /// </summary>
        static bool IsEar(Point2d[] pts, List<int> ring, int i)
        {
            int m = ring.Count;
            int ia = ring[(i + m - 1) % m], ib = ring[i], ic = ring[(i + 1) % m];
            Point2d a = pts[ia], b = pts[ib], c = pts[ic];
            if (Orient(a, b, c) <= 0) return false;
            foreach (int k in ring)
            {
                if (k == ia || k == ib || k == ic) continue;
                Point2d p = pts[k];
                if (Orient(a, b, p) >= 0 && Orient(b, c, p) >= 0 && Orient(c, a, p) >= 0) return false;
            }
            return true;
        }

        /// <summary>
        /// Hertel-Mehlhorn: starts from the ear-clipped triangles of a simple counter-clockwise
        /// loop and removes every shared edge whose removal keeps both merged corners convex.
        /// Returns counter-clockwise index loops into pts.
        /// </summary>
        internal static List<List<int>> ConvexPieces(Point2d[] pts)
        {
            List<int> tris = EarClip(pts);
            var pieces = new List<List<int>>();
            for (int t = 0; t < tris.Count; t += 3) pieces.Add(new List<int> { tris[t], tris[t + 1], tris[t + 2] });

            bool merged = true;
            while (merged)
            {
                merged = false;
                for (int a = 0; a < pieces.Count && !merged; a++)
                {
                    for (int b = a + 1; b < pieces.Count && !merged; b++)
                    {
                        List<int> joined = TryMerge(pts, pieces[a], pieces[b]);
                        if (joined == null) continue;
                        pieces[a] = joined;
                        pieces.RemoveAt(b);
                        merged = true;
                    }
                }
            }
            return pieces;
        }

        /// <summary>
        /// Joins two counter-clockwise loops across their shared edge when the result stays convex
        /// at both ends of that edge; null when they share no edge or the join would be reflex.
        /// </summary>
        static List<int> TryMerge(Point2d[] pts, List<int> pa, List<int> pb)
        {
            int na = pa.Count, nb = pb.Count;
            for (int i = 0; i < na; i++)
            {
                int u = pa[i], v = pa[(i + 1) % na];
                int j = pb.IndexOf(v);
                if (j < 0 || pb[(j + 1) % nb] != u) continue;

                // pa runs u -> v, pb runs v -> u. The joined loop turns at u from pa into pb
                // and at v from pb back into pa.
                if (Orient(pts[pa[(i + na - 1) % na]], pts[u], pts[pb[(j + 2) % nb]]) < 0) return null;
                if (Orient(pts[pb[(j + nb - 1) % nb]], pts[v], pts[pa[(i + 2) % na]]) < 0) return null;

                var joined = new List<int>();
                for (int k = 1; k <= na; k++) joined.Add(pa[(i + k) % na]);
                for (int k = 2; k < nb; k++) joined.Add(pb[(j + k) % nb]);
                return joined;
            }
            return null;
        }
    }
}
