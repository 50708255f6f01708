/*
 * Holds an X display pointer: Open connects through XOpenDisplay, Dispose closes it with
 * XCloseDisplay, and the implicit conversion hands the raw pointer to native calls.
 */
using JalviRa.Native.Linux.NativeHelpers;

namespace JalviRa.Native.Linux.NativeWrappers;

/// <summary>
/// X 显示服务。
/// </summary>
[System.Runtime.Versioning.SupportedOSPlatform("linux")]
public readonly ref struct XDisplay
{
    private readonly nint _display;

    public XDisplay(nint display)
    {
        _display = display;
    }

    /// <summary>
    /// A zero argument passes a null display name, which Xlib resolves from the DISPLAY variable.
    /// </summary>
    public static XDisplay Open(nint display = 0)
    {
        return new XDisplay(XLib.XOpenDisplay(display));
    }

    /// <summary>
    /// The display pointer.
    /// </summary>
    public nint Display => _display;

    public void Dispose()
    {
        XLib.XCloseDisplay(_display);
    }

    public static implicit operator nint(XDisplay d) => d._display;
}
