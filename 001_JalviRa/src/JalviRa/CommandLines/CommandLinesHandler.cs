/*
 * Turns command-line arguments into UI actions. The arguments are parsed into Options by
 * OptionsParser, and Handle switches on ActionType. The expand, settings, activation and auto-test
 * actions are posted to the Avalonia UI thread with InvokeAsync without awaiting, so they run
 * after Handle returns. The hide, show and refresh cases call the container's IWindowManager
 * directly on the calling thread. A null ActionType matches no case and does nothing.
 */
using Sytazo.AppHosting.Extensions.DependencyInjection;
using Sytazo.Cli;
using JalviRa.Apis;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.UI.SideBars.ViewModels.EasiObservation;
using JalviRa.UI.SideBars.Views;
using JalviRa.UI.Settings;
using JalviRa.UI.Settings.Abroad.Activation;

using static JalviRa.Apis.Esb;
using Dispatcher = Avalonia.Threading.Dispatcher;
using MainViewModel = JalviRa.UI.SideBars.ViewModels.MainViewModel;

namespace JalviRa.CommandLines;

public static class CommandLinesHandler
{
    public static void Handle(string[] commandLines)
    {
        CommandLine cli = CommandLine.Parse(commandLines);
        // Any option not given keeps its default from Options: ActionType null, Position Right,
        // SettingPage null.
        Options options = cli.As(new OptionsParser());

        switch (options.ActionType)
        {
            case ActionType.Expand:
                ExpandAt(options.Position);
                break;
            case ActionType.OpenSetting:
                OpenSettings(options.SettingPage);
                break;
            case ActionType.OpenActivation:
                OpenActivation();
                break;
            case ActionType.AutoTest:
                AutoTest();
                break;
            case ActionType.EndAutoTest:
                EndAutoTest();
                break;
            case ActionType.HideAllSideWindows:
                // These window-manager cases resolve IWindowManager from the container at the
                // point of use and run on whatever thread called Handle, not through the
                // dispatcher.
                var windowManager = Container.Current.EnsureGet<IWindowManager>();
                windowManager.HideSideBarWindows();
                break;
            case ActionType.ShowAllSideWindows:
                var windowManager2 = Container.Current.EnsureGet<IWindowManager>();
                windowManager2.ShowSideBarWindows();
                break;
            case ActionType.HideSideWindows:
                var windowManager3 = Container.Current.EnsureGet<IWindowManager>();
                windowManager3.HideNonPrimarySideBarWindows();
                break;
            case ActionType.ShowSideWindows:
                var windowManager4 = Container.Current.EnsureGet<IWindowManager>();
                windowManager4.ShowNonPrimarySideBarWindows();
                break;
            case ActionType.RefreshSideWindows:
                var windowManager5 = Container.Current.EnsureGet<IWindowManager>();
                windowManager5.RefreshSideBarWindows();
                break;
        }
    }

    /// <summary>
    /// Forces open the main window of the first SideToggleWindow aligned to the requested side;
    /// nothing happens if the app or such a window is missing, or for any position other than Left
    /// or Right.
    /// </summary>
    private static void ExpandAt(ExpandPosition position)
    {
        if (position == ExpandPosition.Right)
        {
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                var window = Esb.App?.Windows
                               .OfType<SideToggleWindow>()
                               .FirstOrDefault(w => w.HorizontalAlignment == Avalonia.Layout.HorizontalAlignment.Right);
                window?.ForceShowMainWindow();
            });
        }
        else if (position == ExpandPosition.Left)
        {
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                var window = Esb.App?.Windows
                               .OfType<SideToggleWindow>()
                               .FirstOrDefault(w => w.HorizontalAlignment == Avalonia.Layout.HorizontalAlignment.Left);
                window?.ForceShowMainWindow();
            });
        }
    }

    /// <summary>
    /// A null page is passed on to SettingHelper unchanged. The window opens on the main window's
    /// screen.
    /// </summary>
    private static void OpenSettings(SettingPage? page)
    {
        Dispatcher.UIThread.InvokeAsync(() =>
        {
            // The monitor is looked up inside the UI-thread callback, so it reflects the state
            // when the callback runs, not when Handle was called.
            SettingHelper.OpenSetting(Container.Current.EnsureGet<IWindowManager>().GetCurrentMonitor()!, page);
        });
    }

    private static void OpenActivation()
    {
        Dispatcher.UIThread.InvokeAsync(ActivationHelper.OpenActivation);
    }

    /// <summary>
    /// Opens the right side bar's main window, waits 3 seconds, then starts observation only if the
    /// device is not abnormal and the user is logged in; otherwise both statuses are logged as a
    /// warning.
    /// </summary>
    private static void AutoTest()
    {
        Dispatcher.UIThread.InvokeAsync(async () =>
        {
            var window = Esb.App?.Windows
                .OfType<SideToggleWindow>()
                .FirstOrDefault(w => w.HorizontalAlignment == Avalonia.Layout.HorizontalAlignment.Right);
            window?.ForceShowMainWindow();

            // If the main window's DataContext is not a MainViewModel, or any link in the chain is
            // null, the whole test is skipped without a log entry.
            var easiObservation = (Esb.App?.MainWindow?.DataContext as MainViewModel)?.EasiObservation;
            if (easiObservation is not null)
            {
                // Awaiting frees the UI thread during the delay, and both statuses are read
                // afterwards, so changes within those 3 seconds count.
                await Task.Delay(3000);
                if (easiObservation.PrepareStatus is not PrepareStatus.DeviceAbnormal &&
                    easiObservation.LoginStatus is LoginStatus.Logined)
                {
                    easiObservation.Start();
                }
                else
                {
                    DotNetCampus.Logging.Log.Warn(
                        $"[CommandLinesHandler] AutoTest failed, PrepareStatus: {easiObservation.PrepareStatus}, LoginStatus: {easiObservation.LoginStatus}");
                }
            }
        });
    }

    /// <summary>
    /// Shows the right side bar as AutoTest does, then awaits End on the observation view model
    /// with no status checks.
    /// </summary>
    private static void EndAutoTest()
    {
        Dispatcher.UIThread.InvokeAsync(async () =>
        {
            var window = Esb.App?.Windows
                .OfType<SideToggleWindow>()
                .FirstOrDefault(w => w.HorizontalAlignment == Avalonia.Layout.HorizontalAlignment.Right);
            window?.ForceShowMainWindow();

            var easiObservation = (Esb.App?.MainWindow?.DataContext as MainViewModel)?.EasiObservation;
            if (easiObservation is not null)
            {
                await easiObservation.End();
            }
        });
    }
}
