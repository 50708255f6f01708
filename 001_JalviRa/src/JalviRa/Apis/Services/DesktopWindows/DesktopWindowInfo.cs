using Avalonia;

namespace JalviRa.Apis.Services.DesktopWindows;

/// <summary>
/// A top-level window of the desktop that the user can see.
/// </summary>
public record DesktopWindowInfo
{
    /// <summary>
    /// The native window handle (HWND or X11 window id).
    /// </summary>
    public nint Id { get; init; }

    public string Title { get; init; } = "";

    /// <summary>
    /// The window's bounds in screen pixels.
    /// </summary>
    public PixelRect Bounds { get; init; }

    /// <summary>
    /// The executable of the process that owns the window.
    /// </summary>
    public string ExecutablePath { get; init; } = "";

    /// <summary>
    /// An icon file for the window, when one is known.
    /// </summary>
    public string? IconPath { get; init; }
}
