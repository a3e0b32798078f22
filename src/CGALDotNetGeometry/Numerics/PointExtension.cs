using UnityEngine;

namespace CGALDotNetGeometry.Numerics
{
    /// <summary>
    /// Converts points between CGAL and Unity. Doubles are narrowed to floats on the way to Unity
    /// and widened on the way back; a 2D point goes to the XY plane with z = 0.
    /// </summary>
    public static class PointExtension
    {
        public static Vector2 ToUnityVector2(this Point2d point)
        {
            return new Vector2((float)point.x, (float)point.y);
        }

        public static Vector3 ToUnityVector3(this Point2d point)
        {
            return new Vector3((float)point.x, (float)point.y, 0);
        }

        public static Point2d ToCGALPoint2d(this Vector2 vec)
        {
            return new Point2d(vec.x, vec.y);
        }

        public static Point3d[] ToCGALPoint3d(this Vector3[] vecs)
        {
            var points = new Point3d[vecs.Length];
            for (int i = 0; i < vecs.Length; i++)
            {
                points[i] = new Point3d(vecs[i].x, vecs[i].y, vecs[i].z);
            }
            return points;
        }
    }
}
