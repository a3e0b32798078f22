// Stand-in for UnityEngine's Texture, Texture2D, ImageConversion, Sprite and RenderTexture (Unity engine, not rebuilt here).
namespace UnityEngine
{
    /// <summary>How texture coordinates outside 0..1 are treated.</summary>
    public enum TextureWrapMode
    {
        Clamp = 1
    }

    /// <summary>Formats of render textures.</summary>
    public enum RenderTextureFormat
    {
        ARGBFloat = 11
    }

    /// <summary>Base class of textures: a size and a wrap mode (no pixels are drawn).</summary>
    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public int width => m_Width;

        public int height => m_Height;

        public TextureWrapMode wrapMode { get; set; }
    }

    /// <summary>A 2D texture; LoadImage takes the image size from the encoded bytes.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        /// <summary>
        /// Reads the width and height of PNG or JPEG data. Anything else fails and leaves an 8x8
        /// placeholder, as Unity does.
        /// </summary>
        internal bool Load(byte[] data)
        {
            if (TryReadSize(data, out int w, out int h))
            {
                m_Width = w;
                m_Height = h;
                return true;
            }
            m_Width = 8;
            m_Height = 8;
            return false;
        }

        private static bool TryReadSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null)
            {
                return false;
            }
            // PNG: 8-byte signature, then the IHDR chunk with big-endian width and height.
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47
                && d[12] == (byte)'I' && d[13] == (byte)'H' && d[14] == (byte)'D' && d[15] == (byte)'R')
            {
                w = BigEndian(d, 16, 4);
                h = BigEndian(d, 20, 4);
                return w > 0 && h > 0;
            }
            // JPEG: walk the marker segments up to a start-of-frame (SOFn) segment.
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
            {
                return false;
            }
            int i = 2;
            while (i + 3 < d.Length)
            {
                if (d[i] != 0xFF)
                {
                    return false;
                }
                byte marker = d[i + 1];
                if (marker == 0xFF)
                {
                    i++;
                    continue;
                }
                if (marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7))
                {
                    i += 2;
                    continue;
                }
                if (marker == 0xD9 || marker == 0xDA)
                {
                    return false;
                }
                int length = BigEndian(d, i + 2, 2);
                bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                if (startOfFrame && i + 8 < d.Length)
                {
                    h = BigEndian(d, i + 5, 2);
                    w = BigEndian(d, i + 7, 2);
                    return w > 0 && h > 0;
                }
                i += 2 + length;
            }
            return false;
        }

        private static int BigEndian(byte[] d, int offset, int count)
        {
            int value = 0;
            for (int k = 0; k < count; k++)
            {
                value = (value << 8) | d[offset + k];
            }
            return value;
        }
    }

    /// <summary>Image file decoding for Texture2D.</summary>
    public static class ImageConversion
    {
        /// <summary>Loads PNG or JPEG data into the texture (resizing it); false when the data is not an image.</summary>
        public static bool LoadImage(this Texture2D tex, byte[] data) => tex.Load(data);
    }

    /// <summary>A rectangle of a texture used as a 2D image.</summary>
    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        public Texture2D texture { get; private set; }

        /// <summary>Makes a sprite from part of a texture (pivot relative to the rectangle, 0..1).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    /// <summary>A texture that shaders render or write into; only its settings are held.</summary>
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
        }

        /// <summary>Whether compute shaders may write into it (must be set before Create).</summary>
        public bool enableRandomWrite { get; set; }

        public bool Create() => true;

        public void Release()
        {
        }
    }
}
