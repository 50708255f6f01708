/*
 * Holds the Execute handlers that InProcessMiniAppFinder attaches to its mini-app entries; each
 * takes a MiniAppInfoOpeningContext and returns a Task. Most forward one synchronous call to
 * SystemBehaviour or VelsatecLauncherUtils and return an already completed task. The keyboard
 * handler instead passes on the task from SystemBehaviour.ShowKeyboard. The half-screen handler
 * hides the main window, then picks HalfScreenHelper calls from the current monitor's physical
 * position, the primary monitor's EDID name and whether the displays are in copy mode.
 */
using Sytazo.AppHosting.Extensions.DependencyInjection;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Helper;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Utils;
using JalviRa.Utils.IO;

namespace JalviRa.Apis.Services.Apps.MiniApps;

public partial class InProcessMiniAppFinder
{
  private Task OpenHalfScreenAsync(MiniAppInfoOpeningContext args)
  {
    // The window manager is resolved from the container on each call, not cached.
    var windowManager = Container.Current.EnsureGet<IWindowManager>();
    // The monitor is only logged with null-conditional access here; it is then passed as is to the
    // position checks below.
    var currentMonitor = windowManager.GetCurrentMonitor();

    Log.Info(
        $"Get Current Monitor: {currentMonitor?.DisplayName}, bounds: {currentMonitor?.Bounds}"
    );

    // The main window is hidden before any half-screen call, on every branch.
    windowManager.WindowShowHideManager.HideMainWindow(WindowHideOptions.Default);
    // On the physical primary monitor HalfScreen always runs; copy mode may add one more call. For
    // example, copy mode with primary EDID "LH_Monitor" runs HalfScreen then HalfScreenRight, and
    // a primary name that is neither label runs only HalfScreen.
    if (MultiScreensDisplayInfoHelper.IsCurrentMonitorPhysicalPrimary(currentMonitor))
    {
      HalfScreenHelper.HalfScreen();
      if (MultiScreensDisplayInfoHelper.IsCurrentCopyMode(
              MultiScreensDisplayInfoHelper.DisplayInfos?.ToList()
          ))
      {
        if (MultiScreensDisplayInfoHelper.PrimaryEDIDName == "LH_Monitor")
        {
          HalfScreenHelper.HalfScreenRight();
        }

        else if (MultiScreensDisplayInfoHelper.PrimaryEDIDName == "RH_Monitor")
        {
          HalfScreenHelper.HalfScreenLeft();
        }
      }
    }

    else if (MultiScreensDisplayInfoHelper.IsCurrentMonitorPhysicalLeft(currentMonitor))
    {
      // On the left monitor the first call is HalfScreen only when the primary is "LH_Monitor",
      // else HalfScreenLeft. Copy mode then adds HalfScreen for an "RH_Monitor" primary, else
      // HalfScreenRight. For example, copy mode with an "RH_Monitor" primary gives HalfScreenLeft
      // then HalfScreen.
      if (MultiScreensDisplayInfoHelper.PrimaryEDIDName == "LH_Monitor")
      {
        HalfScreenHelper.HalfScreen();
      }

      else
      {
        HalfScreenHelper.HalfScreenLeft();
      }

      if (MultiScreensDisplayInfoHelper.IsCurrentCopyMode(
              MultiScreensDisplayInfoHelper.DisplayInfos?.ToList()
          ))
      {
        if (MultiScreensDisplayInfoHelper.PrimaryEDIDName == "RH_Monitor")
        {
          HalfScreenHelper.HalfScreen();
        }

        else
        {
          HalfScreenHelper.HalfScreenRight();
        }
      }
    }

    else if (MultiScreensDisplayInfoHelper.IsCurrentMonitorPhysicalRight(currentMonitor))
    {
      // Mirrors the left-monitor branch with the labels and sides swapped.
      if (MultiScreensDisplayInfoHelper.PrimaryEDIDName == "RH_Monitor")
      {
        HalfScreenHelper.HalfScreen();
      }
      else
      {
        HalfScreenHelper.HalfScreenRight();
      }

      if (MultiScreensDisplayInfoHelper.IsCurrentCopyMode(
              MultiScreensDisplayInfoHelper.DisplayInfos?.ToList()
          ))
      {
        if (MultiScreensDisplayInfoHelper.PrimaryEDIDName == "LH_Monitor")
        {
          HalfScreenHelper.HalfScreen();
        }

        else
        {
          HalfScreenHelper.HalfScreenLeft();
        }
      }
    }

    else
    {
      // When none of the position checks match, only HalfScreen runs.
      HalfScreenHelper.HalfScreen();
    }

    // All the helper calls above are synchronous, so there is nothing to await.
    return Task.CompletedTask;
  }

  private Task ShowSystemDesktopAsync(MiniAppInfoOpeningContext _)
  {
    SystemBehaviour.ShowDesktop();
    return Task.CompletedTask;
  }

  private Task ShowVelsatecDesktopAsync(MiniAppInfoOpeningContext _)
  {
    VelsatecLauncherUtils.ShowLauncher();
    return Task.CompletedTask;
  }

  private Task ShowSystemMonitorAsync(MiniAppInfoOpeningContext _)
  {
    SystemBehaviour.ShowSystemMonitor();
    return Task.CompletedTask;
  }

  private Task OpenUsbDiskAsync(MiniAppInfoOpeningContext arg)
  {
    // With no USB drive found, FirstOrDefault passes the default value on to ShowUsbDiskFolder.
    SystemBehaviour.ShowUsbDiskFolder(Folder.GetUsbDrive().FirstOrDefault());
    return Task.CompletedTask;
  }

  private Task OpenKeyboardAsync(MiniAppInfoOpeningContext args)
  {
    // Returns the helper's task so the caller awaits the keyboard operation itself.
    return SystemBehaviour.ShowKeyboard();
  }

  private Task OpenTaskManagerAsync(MiniAppInfoOpeningContext arg)
  {
    SystemBehaviour.ShowTaskManager();
    return Task.CompletedTask;
  }

  private Task OpenSystemFolder(MiniAppInfoOpeningContext arg)
  {
    SystemBehaviour.ShowSystemFolder();
    return Task.CompletedTask;
  }

  private Task OpenRunCmd(MiniAppInfoOpeningContext arg)
  {
    SystemBehaviour.ShowRunCmd();
    return Task.CompletedTask;
  }

  private Task MaximizeLastWindow(MiniAppInfoOpeningContext arg)
  {
    SystemBehaviour.MaximizeLastWindow();
    return Task.CompletedTask;
  }

  private Task MinimizeLastWindow(MiniAppInfoOpeningContext arg)
  {
    SystemBehaviour.MinimizeLastWindow();
    return Task.CompletedTask;
  }

  private Task ExitLastWindow(MiniAppInfoOpeningContext arg)
  {
    SystemBehaviour.ExitLastWindow();
    return Task.CompletedTask;
  }
}
