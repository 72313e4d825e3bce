/*
 * Animates a float on the material of a MaskableGraphic on the same object. Start, or the
 * SetMaterialForce context menu entry, caches the graphic; each frame Update then moves t back and
 * forth between about 0 and -1 and writes it to the material's _Float property.
 */
namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Effects/Extensions/UIApplyShader"), ExecuteInEditMode]
    [RequireComponent(typeof(RectTransform))]

    public class UIApplyShader : MonoBehaviour
    {
        public Shader shader;
        private MaskableGraphic mGraphic;
        public Material mat;
        private float t;
        public float speed;
        private bool forward = true;

        void Start()
        {
            SetMaterial();
        }

        [ContextMenu("SetMaterialForce")]
        public void SetMaterial()
        {
            mGraphic = gameObject.GetComponent<MaskableGraphic>();
            if (mGraphic != null)
            {
                mat = mGraphic.material;
            }
            else
            {
                Debug.LogError("Please attach component to a Graphical UI component");
            }

        }

        void Update()
        {
            // t starts at 0 going forward, so the first frame with positive speed pushes it past 0
            // and turns it back; it then falls until below -1. With zero or negative speed, the
            // direction never flips.
            if (forward)
            {
                t += speed * Time.deltaTime;
                if (t > 0)
                {
                    forward = false;
                }
            }
            else
            {
                t -= speed * Time.deltaTime;
                if (t < -1)
                {
                    forward = true;
                }
            }
            // t keeps changing while no graphic is cached, so a later SetMaterial call picks up
            // the current value.
            if (mGraphic == null)
            {
                return;
            }
            mGraphic.material.SetFloat(("_Float"), t);
        }
    }
}
