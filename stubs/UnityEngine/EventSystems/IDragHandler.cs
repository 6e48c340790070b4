// Stand-in for UnityEngine.EventSystems.IDragHandler (Unity UI): receives pointer drags.
namespace UnityEngine.EventSystems
{
    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
