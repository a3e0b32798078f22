// Stand-in for UnityEngine's Rect (Unity engine, not rebuilt here).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>2D rectangle given by x, y, width and height.</summary>
    public struct Rect : IEquatable<Rect>
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
        public float xMin => MathF.Min(x, x + width);
        public float xMax => MathF.Max(x, x + width);
        public float yMin => MathF.Min(y, y + height);
        public float yMax => MathF.Max(y, y + height);

        /// <summary>True when the point lies in [xMin, xMax) x [yMin, yMax) (as Unity).</summary>
        public bool Contains(Vector2 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;

        public bool Equals(Rect other) => x == other.x && y == other.y && width == other.width && height == other.height;
        public override bool Equals(object other) => other is Rect r && Equals(r);
        public override int GetHashCode() => HashCode.Combine(x, y, width, height);
        public override string ToString()
            => "(x:" + x.ToString("F2", CultureInfo.InvariantCulture) + ", y:" + y.ToString("F2", CultureInfo.InvariantCulture)
               + ", width:" + width.ToString("F2", CultureInfo.InvariantCulture) + ", height:" + height.ToString("F2", CultureInfo.InvariantCulture) + ")";
    }
}
