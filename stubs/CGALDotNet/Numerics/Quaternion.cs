// Stand-in for CGALDotNetGeometry's Quaternion3f and Quaternion3d (CGALDotNet, not available here).

namespace CGALDotNetGeometry.Numerics
{
    /// <summary>A quaternion of floats, components in x, y, z, w order.</summary>
    public struct Quaternion3f
    {
        public float x, y, z, w;

        public Quaternion3f(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    /// <summary>A quaternion of doubles, components in x, y, z, w order.</summary>
    public struct Quaternion3d
    {
        public double x, y, z, w;

        public Quaternion3d(double x, double y, double z, double w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }
}
