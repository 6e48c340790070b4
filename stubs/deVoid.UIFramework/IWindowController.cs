// Stand-in for deVoid.UIFramework.IWindowController (deVoid UI Framework): a window the UIFrame can open and close.
namespace deVoid.UIFramework
{
    public interface IWindowController
    {
        string ScreenId { get; set; }
        bool IsVisible { get; }
        void Show(WindowProperties properties = null);
        void Hide();
    }
}
