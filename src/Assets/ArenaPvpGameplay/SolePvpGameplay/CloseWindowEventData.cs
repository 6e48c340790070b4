/*
 * Event payload naming the window that should close.
 */
namespace QuavoVan.SolePvpGameplay
{
    public class CloseWindowEventData
    {
        public string windowName;
    
        public CloseWindowEventData(string windowName)
        {
            this.windowName = windowName;
        }
    }
}
