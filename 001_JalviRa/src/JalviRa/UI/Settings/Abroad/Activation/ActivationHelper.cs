/*
 * On Windows, shows one shared activation window, built on the UI thread on first use; closing it
 * clears the reference so the next call creates a fresh window.
 */
using Avalonia.Threading;
using System;

namespace JalviRa.UI.Settings.Abroad.Activation;

public class ActivationHelper
{
    private static ActivationWindow? _activationWindow;

    public static void OpenActivation()
    {
        if (OperatingSystem.IsWindows())
        {
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                _activationWindow ??= new ActivationWindow();
                // Detaching first keeps the handler attached once when an already open window is
                // reused.
                _activationWindow.Closed -= ActivationWindowOnClosed;
                _activationWindow.Closed += ActivationWindowOnClosed;
                _activationWindow.Show();
            });
        }
    }

    private static void ActivationWindowOnClosed(object? sender, EventArgs e)
    {
        if (_activationWindow is not null)
        {
            _activationWindow.Closed -= ActivationWindowOnClosed;
        }

        _activationWindow = null;
    }
}
