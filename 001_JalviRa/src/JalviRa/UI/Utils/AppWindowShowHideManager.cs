/*
 * Coordinates animated switching between the main window and the side toggle windows: showing the
 * main window hides every side toggle window at the same time, and hiding it shows them.
 * ShowMainWindow and HideMainWindow skip the request when MainWindowState already is, or is moving
 * toward, the requested state. Otherwise they pass a (show, options) tuple to a
 * KeepLastReentrancyTask that runs ShowOrHideMainWindow. The Core methods set MainWindowState to
 * Showing or Hiding first, to Shown or Hidden once all animations complete, and to Broken if any
 * animation throws, rethrowing the error to the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Threading;
using DotNetCampus.Logging;
using dotnetCampus.Threading.Reentrancy;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.UI.SideBars.Views;

namespace JalviRa.UI.Utils;

public class AppWindowShowHideManager
{
    private readonly MainWindow _mainWindow;
    private readonly ImmutableArray<SideToggleWindow> _sideToggleWindows;

    public AppWindowShowHideManager(MainWindow mainWindow, ImmutableArray<SideToggleWindow> sideToggleWindows)
    {
        _mainWindow = mainWindow;
        _sideToggleWindows = sideToggleWindows;
        // Every show and hide request goes through this one task, so the Core methods are reached
        // only through this single reentrancy-controlled entry point.
        _showHideTask = new(
            async showOrHide =>
            {
                await ShowOrHideMainWindow(showOrHide).ConfigureAwait(false);
                return 0;
            }, true);
    }

    /// <summary>
    /// Starts at the enum's default value; the guards in ShowMainWindow and HideMainWindow read it
    /// before queuing, so a Broken state lets both show and hide proceed.
    /// </summary>
    public MainWindowAnimatedState MainWindowState { get; private set; }

    private readonly KeepLastReentrancyTask<(bool showOrHide, WindowHideOptions? options), int> _showHideTask;

    public async Task ShowMainWindow()
    {
        Dispatcher.UIThread.CheckAccess();
        var currentState = MainWindowState;
        if (currentState == MainWindowAnimatedState.Showing || currentState == MainWindowAnimatedState.Shown)
        {
            Log.Debug($"[AppWindowManager] MainWindow is in {MainWindowState} state, cannot show.");
            return;
        }

        // Options are left null for a show; ShowOrHideMainWindow reads them only on the hide
        // branch.
        await _showHideTask.InvokeAsync((true, default));
    }

    public async Task HideMainWindow(WindowHideOptions options)
    {
        Dispatcher.UIThread.CheckAccess();
        var currentState = MainWindowState;
        if (currentState is MainWindowAnimatedState.Hiding or MainWindowAnimatedState.Hidden)
        {
            Log.Debug($"[AppWindowManager] MainWindow is in {MainWindowState} state, cannot hide.");
            return;
        }

        await _showHideTask.InvokeAsync((false, options));
    }

    private async Task ShowOrHideMainWindow((bool showOrHide, WindowHideOptions? options) arguments)
    {
        var (showOrHide, options) = arguments;

        if (showOrHide)
        {
            await ShowMainWindowCore();
        }
        else
        {
            // The null-forgiving operator holds because HideMainWindow is the only caller that
            // passes false, and it always supplies its non-null options.
            await HideMainWindowCore(options!);
        }
    }

    private async Task ShowMainWindowCore()
    {
        try
        {
            MainWindowState = MainWindowAnimatedState.Showing;
            Log.Debug("[AppWindowManager] ShowMainWindow");
            var taskList = new List<Task>
            {
                _mainWindow.ShowAnimatedly(),
            };
            taskList.AddRange(_sideToggleWindows
                .Select(x => x.HideAnimatedly()));
            // Main and side window animations run concurrently; the state becomes Shown only after
            // all of them finish.
            await Task.WhenAll(taskList.ToArray());
            Log.Debug($"[AppWindowManager] ShowMainWindow Done");
            MainWindowState = MainWindowAnimatedState.Shown;
        }
        catch
        {
            Log.Error($"[AppWindowManager] ShowMainWindow Failed");
            MainWindowState = MainWindowAnimatedState.Broken;
            throw;
        }
    }

    private async Task HideMainWindowCore(WindowHideOptions options)
    {
        try
        {
            MainWindowState = MainWindowAnimatedState.Hiding;
            Log.Debug("[AppWindowManager] HideMainWindow");
            var taskList = new List<Task>
            {
                _mainWindow.HideAnimatedly(options.AnimationDuration),
            };
            taskList.AddRange(_sideToggleWindows
                .Select(x => x.ShowAnimatedly()));
            await Task.WhenAll(taskList.ToArray());
            Log.Debug($"[AppWindowManager] HideMainWindow Done");
            MainWindowState = MainWindowAnimatedState.Hidden;
            if (OperatingSystem.IsWindows())
            {
                // Not awaited, so the hide completes without waiting three seconds; rechecking the
                // state after the delay skips the working-set trim if the window was shown again
                // or broke in the meantime.
                Task.Delay(TimeSpan.FromSeconds(3)).ContinueWith(_ =>
                {
                    //处于隐藏状态3秒后，清理内存
                    if (MainWindowState == MainWindowAnimatedState.Hidden)
                    {
                        Lsj.Util.Win32.Kernel32.EmptyWorkingSet(
                            Lsj.Util.Win32.Kernel32.GetCurrentProcess());
                    }
                });
            }
        }
        catch
        {
            Log.Error($"[AppWindowManager] HideMainWindow Failed");
            MainWindowState = MainWindowAnimatedState.Broken;
            throw;
        }
    }
}
