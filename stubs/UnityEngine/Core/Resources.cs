// Stand-in for UnityEngine.Resources and TextAsset (Unity engine, not rebuilt here).
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>Text or binary file content loaded as an asset.</summary>
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public string text
        {
            get
            {
                var s = Encoding.UTF8.GetString(m_Bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public override string ToString() => text;
    }

    /// <summary>Loads assets from &lt;Application.dataPath&gt;/Resources.</summary>
    public static class Resources
    {
        /// <summary>
        /// The file Resources/&lt;path&gt;.&lt;any extension&gt;, its name matched regardless of case as
        /// Unity does: images as Texture2D, anything else as TextAsset; null when missing.
        /// </summary>
        public static Object Load(string path)
        {
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (var file in Directory.GetFiles(dir))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                if (ext == ".meta" || !string.Equals(Path.GetFileNameWithoutExtension(file), Path.GetFileName(full), System.StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                byte[] data = File.ReadAllBytes(file);
                Object asset;
                if (ext == ".png" || ext == ".jpg" || ext == ".jpeg")
                {
                    var tex = new Texture2D(2, 2);
                    tex.LoadImage(data);
                    asset = tex;
                }
                else
                {
                    asset = new TextAsset(data);
                }
                asset.name = Path.GetFileNameWithoutExtension(file);
                return asset;
            }
            return null;
        }
    }
}
