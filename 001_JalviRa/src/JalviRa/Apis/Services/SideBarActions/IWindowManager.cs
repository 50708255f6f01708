using Avalonia.Platform;
using Avalonia.Controls;
using JalviRa.UI.Utils;

namespace JalviRa.Apis.Services.SideBarActions;

/// <summary>
/// Owns the hidden main window and the side toggle windows on every screen.
/// </summary>
public interface IWindowManager
{
    /// <summary>
    /// Shows and hides the windows of the app.
    /// </summary>
    AppWindowShowHideManager WindowShowHideManager { get; }

    /// <summary>
    /// The panel window that hosts the side bar.
    /// </summary>
    Window MainWindow { get; }

    /// <summary>
    /// Opens the panel from the primary screen's toggle window on the given side.
    /// </summary>
    void ShowPrimaryScreenSideSlipBar(bool isLeft);

    /// <summary>
    /// The screen the main window is on.
    /// </summary>
    Screen? GetCurrentMonitor();

    void ShowSideBarWindows();

    void HideSideBarWindows();

    void ShowNonPrimarySideBarWindows();

    void HideNonPrimarySideBarWindows();

    /// <summary>
    /// Rebuilds the toggle windows for the current screens.
    /// </summary>
    void RefreshSideBarWindows();

    /// <summary>
    /// Shows a toast on the given screen, or on the main window's screen.
    /// </summary>
    void ShowToastWindow(string tip, TipColor color = TipColor.Blue, Screen? monitor = null);
}
