// Stand-in for UnityEngine.EventSystems.IPointerUpHandler (Unity UI): receives pointer releases.
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
