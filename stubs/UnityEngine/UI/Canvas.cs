// Stand-in for UnityEngine.Canvas (Unity engine UI module, not rebuilt here).
namespace UnityEngine
{
    /// <summary>The root of a UI hierarchy: its camera settings are kept (nothing is drawn).</summary>
    public sealed class Canvas : Behaviour
    {
        /// <summary>The camera of a Screen Space - Camera or World Space canvas.</summary>
        public Camera worldCamera { get; set; }

        /// <summary>Distance from the camera of a Screen Space - Camera canvas.</summary>
        public float planeDistance { get; set; } = 100f;
    }
}
