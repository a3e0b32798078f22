// Stand-in for UnityEngine.RectTransformUtility (Unity engine UI module, not rebuilt here).
namespace UnityEngine
{
    /// <summary>Screen-to-rectangle conversions.</summary>
    public static class RectTransformUtility
    {
        /// <summary>
        /// The rectangle-local point under a screen point. Without a camera (Screen Space - Overlay) the
        /// screen point is taken straight along +z onto the rectangle's plane; with one, the camera's
        /// ray through it is used. Returns false when the ray does not meet the plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Ray ray = cam == null
                ? new Ray(new Vector3(screenPoint.x, screenPoint.y, 0f), Vector3.forward)
                : cam.ScreenPointToRay(screenPoint);
            Vector3 normal = rect.rotation * Vector3.forward;
            float along = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(along) < 1e-6f)
            {
                return false;
            }
            float t = Vector3.Dot(rect.position - ray.origin, normal) / along;
            if (cam != null && t < 0f)
            {
                return false;
            }
            localPoint = rect.InverseTransformPoint(ray.GetPoint(t));
            return true;
        }
    }
}
