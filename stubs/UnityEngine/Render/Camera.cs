// Stand-in for UnityEngine's Camera (Unity engine, not rebuilt here).
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A view into the scene with Unity's conventions: the camera looks down its local +Z, the
    /// screen origin is bottom-left and its size comes from Screen. Nothing is drawn.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>Vertical field of view in degrees (perspective only).</summary>
        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public bool orthographic { get; set; }

        /// <summary>Half the vertical size of the view volume (orthographic only).</summary>
        public float orthographicSize { get; set; } = 5f;

        /// <summary>Render order; cameras with a lower depth render first.</summary>
        public float depth { get; set; }

        public int pixelWidth => Screen.width;

        public int pixelHeight => Screen.height;

        /// <summary>Width divided by height of the view.</summary>
        public float aspect => (float)pixelWidth / pixelHeight;

        /// <summary>The first enabled camera on an active GameObject tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    foreach (var cam in go.GetComponents<Camera>())
                    {
                        if (cam.enabled)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>Every enabled camera on an active GameObject, in render order (by depth).</summary>
        public static Camera[] allCameras =>
            Object.FindObjectsOfType<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ToArray();

        /// <summary>Viewport point (0..1 from bottom-left); z is the distance along the view axis.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeightAt(local.z);
            float halfWidth = halfHeight * aspect;
            return new Vector3(0.5f + 0.5f * local.x / halfWidth, 0.5f + 0.5f * local.y / halfHeight, local.z);
        }

        /// <summary>Screen point in pixels (origin bottom-left); z is the distance along the view axis.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        /// <summary>World point at viewport (x, y) and distance z along the view axis.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeightAt(position.z);
            float halfWidth = halfHeight * aspect;
            var local = new Vector3((position.x * 2f - 1f) * halfWidth, (position.y * 2f - 1f) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>World point at screen pixel (x, y) and distance z along the view axis.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));

        /// <summary>Ray from the near plane through a screen pixel.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 direction = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, direction);
        }

        /// <summary>Half the view height at a given distance along the view axis.</summary>
        private float HalfHeightAt(float distance) =>
            orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
    }
}
