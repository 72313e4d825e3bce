// Stand-in of the Unity engine: Graphic, a UI element with a color and a material (nothing draws).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultGraphicMaterial;

        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;

        /// <summary>The material every graphic without its own shares, as Unity's default UI material.</summary>
        private static Material DefaultMaterial
        {
            get
            {
                if (s_DefaultGraphicMaterial == null)
                {
                    s_DefaultGraphicMaterial = new Material(Shader.Find("UI/Default"));
                }
                return s_DefaultGraphicMaterial;
            }
        }

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>Its own material if set, else the shared default one.</summary>
        public virtual Material material
        {
            get { return m_Material != null ? m_Material : DefaultMaterial; }
            set { m_Material = value; }
        }
    }
}
