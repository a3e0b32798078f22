// Stand-in for UnityEngine.UI.RawImage (Unity UI package, not rebuilt here).
namespace UnityEngine.UI
{
    /// <summary>Shows a texture.</summary>
    public class RawImage : Graphic
    {
        [SerializeField]
        private Texture m_Texture;

        public Texture texture
        {
            get => m_Texture;
            set => m_Texture = value;
        }
    }
}
