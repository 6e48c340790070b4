// Stand-in for UnityEngine.RenderMode (Unity UI module): how a canvas is placed.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1
    }
}
