// Stand-in for CGALDotNetGeometry's Triangle2d (CGALDotNet, not available here).

using CGALDotNetGeometry.Numerics;

namespace CGALDotNetGeometry.Shapes
{
    /// <summary>A 2D triangle given by its three corners.</summary>
    public struct Triangle2d
    {
        public Point2d A, B, C;

        public Triangle2d(Point2d a, Point2d b, Point2d c)
        {
            A = a;
            B = b;
            C = c;
        }
    }
}
