// Stand-in for CGALDotNetGeometry's Point3d (CGALDotNet, not available here).

namespace CGALDotNetGeometry.Numerics
{
    /// <summary>A 3D point of doubles.</summary>
    public struct Point3d
    {
        public Point3d(double x, double y, double z)
        {
        }
    }
}
