// Stand-in for UnityEngine.EventSystems.IEventSystemHandler (Unity UI): marks a component that receives UI events.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}
