// Replacement of Lsj.Util.Win32: lists the top-level windows with what JalviRa's process manager
// filters them by.
using System.Diagnostics;
using System.Drawing;
using Lsj.Util.Win32.Enums;
using Lsj.Util.Win32.Extensions;

namespace Lsj.Util.Win32.NativeUI;

public static class WindowEnumerator
{
    public static nint GetDesktopWindow() => User32.GetDesktopWindow();

    public static nint GetShellWindow() => User32.GetShellWindow();

    /// <summary>
    /// The top-level windows, topmost first, that <paramref name="predicate"/> keeps.
    /// </summary>
    public static IEnumerable<EnumeratedWindow> FindAll(Func<EnumeratedWindow, bool> predicate) =>
        WindowExtensions.GetAllTopLevelWindowHandle().Select(handle => new EnumeratedWindow(handle)).Where(predicate);
}

/// <summary>
/// A window <see cref="WindowEnumerator"/> found; every property is read when asked for.
/// </summary>
public sealed class EnumeratedWindow(nint hwnd)
{
    private readonly Win32Window _window = new(hwnd);

    public nint Hwnd { get; } = hwnd;

    public Rectangle Bounds
    {
        get
        {
            var rect = _window.Rect;
            return Rectangle.FromLTRB(rect.left, rect.top, rect.right, rect.bottom);
        }
    }

    public bool IsVisible => _window.IsVisible;

    public string Title => _window.Text;

    public string ClassName
    {
        get
        {
            var buffer = new char[256];
            return new string(buffer, 0, User32.GetClassName(Hwnd, buffer, buffer.Length));
        }
    }

    public int WindowStyle => (int)User32.GetWindowLong(Hwnd, GetWindowLongIndexes.GWL_STYLE);

    public int WindowExStyle => (int)_window.WindowStylesEx;

    public string ProcessName => Process.GetProcessById(_window.ProcessID).ProcessName;
}
