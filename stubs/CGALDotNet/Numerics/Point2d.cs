// Stand-in for CGALDotNetGeometry's Point2d (CGALDotNet, not available here).

namespace CGALDotNetGeometry.Numerics
{
    /// <summary>A 2D point of doubles.</summary>
    public struct Point2d
    {
        public double x, y;

        public Point2d(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
