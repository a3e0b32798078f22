// Stand-in for TMPro.TextMeshProUGUI (TextMesh Pro package, not rebuilt here).
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>A TextMesh Pro text on a canvas: its string and colour (nothing is rendered).</summary>
    public class TextMeshProUGUI : Graphic
    {
        [UnityEngine.SerializeField]
        private string m_text = string.Empty;

        public string text
        {
            get => m_text;
            set => m_text = value ?? string.Empty;
        }
    }
}
