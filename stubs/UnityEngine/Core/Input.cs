// Stand-in for UnityEngine.Input (Unity engine, not rebuilt here).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Device state set by the host before a frame; a press or release shows as Down/Up during the
    /// next frame.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_PendingHeld = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_PendingUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);

        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);

        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);

        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        /// <summary>Host: moves the mouse (screen pixels, origin bottom-left).</summary>
        public static void SetMousePosition(Vector3 position) => mousePosition = position;

        /// <summary>Host: presses or releases a mouse button (0 left, 1 right, 2 middle).</summary>
        public static void SetMouseButton(int button, bool held) => SetKey(KeyCode.Mouse0 + button, held);

        /// <summary>Host: presses or releases a key.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held == s_PendingHeld.Contains(key))
            {
                return;
            }
            if (held)
            {
                s_PendingHeld.Add(key);
                s_PendingDown.Add(key);
            }
            else
            {
                s_PendingHeld.Remove(key);
                s_PendingUp.Add(key);
            }
        }

        /// <summary>Takes the changes made since the last frame.</summary>
        internal static void BeginFrame()
        {
            s_Down.UnionWith(s_PendingDown);
            s_Up.UnionWith(s_PendingUp);
            s_Held.Clear();
            s_Held.UnionWith(s_PendingHeld);
            s_PendingDown.Clear();
            s_PendingUp.Clear();
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
        }

        internal static void ResetState()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_PendingHeld.Clear();
            s_PendingDown.Clear();
            s_PendingUp.Clear();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>Key codes (values as Unity's).</summary>
    public enum KeyCode
    {
        C = 99,
        H = 104,
        I = 105,
        P = 112,
        X = 120,
        Z = 122,
        RightShift = 303,
        LeftShift = 304,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323
    }
}
