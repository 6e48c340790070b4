// Stand-in for UnityEngine.EventSystems.IPointerDownHandler (Unity UI): receives pointer presses.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
