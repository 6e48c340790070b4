// Stand-in for UnityEngine.UI.MaskableGraphic (Unity UI): a graphic that masks can clip (no masking here).
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
