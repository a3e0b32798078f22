// Stand-in for UnityEngine.UI.Text (Unity UI package, not rebuilt here).
namespace UnityEngine.UI
{
    /// <summary>Shows a string; its preferred size is estimated (no font is rendered).</summary>
    public class Text : Graphic
    {
        [SerializeField]
        private string m_Text = string.Empty;

        [SerializeField]
        private int m_FontSize = 14;

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? string.Empty;
        }

        /// <summary>Estimated width: the longest line at half the font size per character.</summary>
        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (var line in m_Text.Split('\n'))
                {
                    longest = Mathf.Max(longest, line.Length);
                }
                return longest * m_FontSize * 0.5f;
            }
        }
    }
}
