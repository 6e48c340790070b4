// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity UI): a pointer (touch or mouse) event in screen pixels.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        // The event system may be null: the sender here is the start's input, not a Unity EventSystem.
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        // Current pointer position on the screen.
        public Vector2 position { get; set; }
    }
}
