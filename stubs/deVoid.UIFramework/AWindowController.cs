// Stand-in for deVoid.UIFramework.AWindowController<TProps> (deVoid UI Framework): a window that is shown with
// its properties; the project's windows override OnPropertiesSet.
using UnityEngine;

namespace deVoid.UIFramework
{
    public abstract class AWindowController<TProps> : MonoBehaviour, IWindowController where TProps : WindowProperties
    {
        public string ScreenId { get; set; }

        public bool IsVisible => gameObject.activeSelf;

        protected TProps Properties { get; private set; }

        public void Show(WindowProperties properties = null)
        {
            if (properties != null)
            {
                Properties = (TProps)properties;
            }

            gameObject.SetActive(true);
            OnPropertiesSet();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        protected virtual void OnPropertiesSet()
        {
        }
    }
}
