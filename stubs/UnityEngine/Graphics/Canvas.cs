// Stand-in for UnityEngine.Canvas (Unity UI module): the root of a UI, placed on the screen; nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [field: SerializeField]
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;

        [field: SerializeField]
        public Camera worldCamera { get; set; }

        // Canvas units per screen pixel factor.
        [field: SerializeField]
        public float scaleFactor { get; set; } = 1f;
    }
}
