// Replacement of Lsj.Util.Win32: the window helpers JalviRa's Windows code uses.
using Lsj.Util.Win32.BaseTypes;

namespace Lsj.Util.Win32.Extensions;

public static class WindowExtensions
{
    /// <summary>
    /// Every top-level window, topmost first (EnumWindows).
    /// </summary>
    public static IReadOnlyList<HWND> GetAllTopLevelWindowHandle()
    {
        var handles = new List<HWND>();
        User32.EnumWindows((hWnd, _) =>
        {
            handles.Add(hWnd);
            return true;
        }, 0);
        return handles;
    }
}
