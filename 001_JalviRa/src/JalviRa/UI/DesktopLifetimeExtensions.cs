using System.Runtime.CompilerServices;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Threading;

namespace JalviRa.UI;

/// <summary>
/// Start-up options of the classic desktop lifetime that Avalonia 11 does not have.
/// </summary>
public static class DesktopLifetimeExtensions
{
    private static readonly ConditionalWeakTable<IClassicDesktopStyleApplicationLifetime, object> HiddenAtStartup = new();

    extension(IClassicDesktopStyleApplicationLifetime desktop)
    {
        /// <summary>
        /// Whether the lifetime shows <see cref="IClassicDesktopStyleApplicationLifetime.MainWindow"/> when it starts
        /// (Avalonia 11 always does). With false, the main window is handed to the lifetime only once the main loop runs,
        /// so it stays hidden until the program shows it itself.
        /// </summary>
        public bool ShowMainWindowAtStartup
        {
            get => !HiddenAtStartup.TryGetValue(desktop, out _);
            set
            {
                if (value || HiddenAtStartup.TryGetValue(desktop, out _))
                {
                    return;
                }

                HiddenAtStartup.Add(desktop, desktop);
                desktop.Startup += OnStartup;
            }
        }
    }

    private static void OnStartup(object? sender, ControlledApplicationLifetimeStartupEventArgs e)
    {
        // Startup is raised right before the lifetime shows its main window and enters the main loop.
        var desktop = (IClassicDesktopStyleApplicationLifetime)sender!;
        desktop.Startup -= OnStartup;
        var mainWindow = desktop.MainWindow;
        desktop.MainWindow = null;
        Dispatcher.UIThread.Post(() => desktop.MainWindow = mainWindow);
    }
}
