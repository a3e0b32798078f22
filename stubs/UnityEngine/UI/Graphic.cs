// Stand-in for UnityEngine.UI.Graphic (Unity UI package, not rebuilt here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Base of the drawable UI components: colour and material (nothing is drawn).</summary>
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultMaterial;

        [SerializeField]
        private Color m_Color = Color.white;

        [SerializeField]
        private Material m_Material;

        /// <summary>The shared material used by graphics that have none of their own.</summary>
        public static Material defaultGraphicMaterial
        {
            get
            {
                if (s_DefaultMaterial == null)
                {
                    s_DefaultMaterial = new Material(Shader.Find("UI/Default"));
                    s_DefaultMaterial.name = "Default UI Material";
                }
                return s_DefaultMaterial;
            }
        }

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        /// <summary>The graphic's material, or the shared default one when none is set.</summary>
        public virtual Material material
        {
            get => m_Material != null ? m_Material : defaultGraphicMaterial;
            set => m_Material = value;
        }
    }
}
