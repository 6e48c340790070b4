/*
 * Event payload naming a window to open, with optional WindowProperties that default to null when
 * not given.
 */
using deVoid.UIFramework;

namespace QuavoVan.SolePvpGameplay
{
    public class OpenWindowEventData
    {
        public string windowName;
        public WindowProperties properties;

        public OpenWindowEventData(string windowName, WindowProperties properties = null)
        {
            this.windowName = windowName;
            this.properties = properties;
        }
    }
}
