// Stand-in of the Unity engine: Texture (its size and filtering).
namespace UnityEngine
{
    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        protected Texture()
        {
            filterMode = FilterMode.Bilinear;
        }

        public FilterMode filterMode { get; set; }

        public virtual int width
        {
            get { return m_Width; }
        }

        public virtual int height
        {
            get { return m_Height; }
        }
    }
}
