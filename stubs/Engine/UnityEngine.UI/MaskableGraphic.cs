// Stand-in of the Unity engine: MaskableGraphic, the base of Text, Image and RawImage.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
