// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI): the scene's UI event sender; here only a reference
// for PointerEventData, the start itself hands pointer events to the handlers.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        private void Awake()
        {
            if (current == null)
            {
                current = this;
            }
        }

        private void OnDestroy()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }
}
