// Stand-in for UnityEngine.UI.Image (Unity UI package, not rebuilt here).
namespace UnityEngine.UI
{
    /// <summary>Shows a sprite.</summary>
    public class Image : Graphic
    {
        private static Texture2D s_WhiteTexture;

        [SerializeField]
        private Sprite m_Sprite;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        /// <summary>
        /// The sprite's texture; without a sprite, the material's texture if it has one, else a
        /// plain white texture (so it is never null without a sprite, as in Unity).
        /// </summary>
        public Texture mainTexture
        {
            get
            {
                if (m_Sprite != null)
                {
                    return m_Sprite.texture;
                }
                if (material.mainTexture != null)
                {
                    return material.mainTexture;
                }
                if (s_WhiteTexture == null)
                {
                    s_WhiteTexture = new Texture2D(4, 4);
                    s_WhiteTexture.name = "UnityWhite";
                }
                return s_WhiteTexture;
            }
        }
    }
}
