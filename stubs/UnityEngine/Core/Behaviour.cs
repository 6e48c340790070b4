// Stand-in for UnityEngine.Behaviour (Unity engine): a component that can be enabled or disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool isEnabled = true;

        // Disabled behaviours get no Start/Update/LateUpdate.
        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }
    }
}
