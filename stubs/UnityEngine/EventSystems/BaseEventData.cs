// Stand-in for UnityEngine.EventSystems.BaseEventData (Unity UI): event data tied to the event system that sends it.
namespace UnityEngine.EventSystems
{
    public class BaseEventData : AbstractEventData
    {
        private readonly EventSystem eventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            this.eventSystem = eventSystem;
        }

        protected EventSystem EventSystem
        {
            get { return eventSystem; }
        }
    }
}
