// Stand-in of the Unity engine: Texture2D (its pixels kept in memory; the screen it reads holds nothing drawn).
namespace UnityEngine
{
    public sealed class Texture2D : Texture
    {
        private readonly Color[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color[width * height];
        }

        /// <summary>Copies the screen's pixels in source to (destX, destY) on; nothing is drawn headless,
        /// so the screen is black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int w = Mathf.Min((int)source.width, m_Width - destX);
            int h = Mathf.Min((int)source.height, m_Height - destY);
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    m_Pixels[(destY + y) * m_Width + destX + x] = Color.black;
                }
            }
        }

        /// <summary>Uploads the pixels to the graphics card; there is none headless, so the pixels stay as they are.</summary>
        public void Apply()
        {
        }

        public Color GetPixel(int x, int y)
        {
            return m_Pixels[Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1)];
        }
    }
}
