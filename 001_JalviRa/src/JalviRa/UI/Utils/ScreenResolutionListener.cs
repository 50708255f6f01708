/*
 * Shared entry point for screen-change notifications. On Linux the first subscriber hooks the X
 * event listener, and each change is posted to the UI thread before any handler runs.
 */
using Avalonia;
using Avalonia.Threading;
using JalviRa.UI.SideBars.Views;
using System;

namespace JalviRa.UI.Utils;

public class ScreenResolutionListener
{
    public static ScreenResolutionListener UIThread { get; } = new();

    public event EventHandler<PixelRect> ScreenChanged
    {
        add
        {
            // 包装后，让接收事件更加可控。
            if (OperatingSystem.IsLinux() && CoreScreenChanged is null)
                XEventListener.Instance.RegisterScreenChanged(RaiseScreenChanged);
            CoreScreenChanged += value;
        }
        remove => CoreScreenChanged -= value;
    }

    private event EventHandler<PixelRect>? CoreScreenChanged;

    private void RaiseScreenChanged(PixelRect bounds)
    {
        Dispatcher.UIThread.Post(() => CoreScreenChanged?.Invoke(this, bounds));
    }
}
