// Stand-in for deVoid.UIFramework.WindowProperties (deVoid UI Framework): the data a window is opened with; projects derive their own.
using System;

namespace deVoid.UIFramework
{
    [Serializable]
    public class WindowProperties
    {
    }
}
