// Stand-in for deVoid.UIFramework.UIFrame (deVoid UI Framework): registers windows by id and keeps one open at a
// time; opening a window hides the one before it.
using System.Collections.Generic;
using UnityEngine;

namespace deVoid.UIFramework
{
    public class UIFrame : MonoBehaviour
    {
        private readonly Dictionary<string, IWindowController> windows = new Dictionary<string, IWindowController>();

        public IWindowController CurrentWindow { get; private set; }

        public void RegisterScreen(string screenId, IWindowController controller, Transform screenTransform)
        {
            controller.ScreenId = screenId;
            screenTransform.SetParent(transform, false);
            controller.Hide();
            windows[screenId] = controller;
        }

        public void OpenWindow(string screenId, WindowProperties properties = null)
        {
            if (!windows.TryGetValue(screenId, out var window))
            {
                Debug.LogError($"[UIFrame] There is no window with id {screenId}");
                return;
            }

            if (CurrentWindow != null && CurrentWindow != window)
            {
                CurrentWindow.Hide();
            }

            CurrentWindow = window;
            window.Show(properties);
        }

        /// <summary>
        /// Closing a window leaves none open here, whereas the framework's window layer keeps a
        /// history and shows the previous window again.
        /// </summary>
        public void CloseWindow(string screenId)
        {
            if (windows.TryGetValue(screenId, out var window))
            {
                window.Hide();
                if (CurrentWindow == window)
                {
                    CurrentWindow = null;
                }
            }
        }
    }
}
