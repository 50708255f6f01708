/*
 * Builds the list of built-in mini-apps handled inside this process; each entry pairs an Id,
 * names, an icon key and a Priority with an Execute delegate from the other part of this class.
 * Find awaits a base set of six fixed entries plus one desktop entry, whose variant depends on an
 * awaited launcher autostart query. It then appends OS-specific entries (a system monitor on
 * Linux, a task manager and a run dialog on Windows), a USB disk entry, and an all-apps entry when
 * a feature switch allows it. Display names are read from Lang.Current each time Find runs.
 */
using System.Collections.Immutable;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Localizations;
using JalviRa.UI.Core;
using JalviRa.Utils;
using DotNetCampus.Logging;

namespace JalviRa.Apis.Services.Apps.MiniApps;

public partial class InProcessMiniAppFinder : IMiniAppFinder
{
  /// <summary>
  /// Result order is the base seven, then the OS-specific entries, then USB disk, then all apps if
  /// enabled; on Windows with the switch on that is 7 + 2 + 1 + 1 = 11 entries.
  /// </summary>
  public async Task<IEnumerable<MiniAppInfo>> Find()
  {
    var apps = await FindMiniAppsFromSelfProcess();

    if (OperatingSystem.IsLinux())
    {
      // ImmutableArray.Add returns a new array, so every append is reassigned to apps.
      apps = apps.Add(new InProcessMiniAppInfo()
      {
          Id = "com.sytazo.velsatec.desktop_systemmonitor",
          Name = "SystemMonitor",
          DisplayName = Lang.Current.MiniApp.SystemMonitor,
          SimplifiedChineseName = "系统监视器",
          TraditionalChineseName = "系統監視器",
          EnglishName = "SysMonitor",
          IconKey = "SystemMonitor",
          Priority = -1,
          Execute = ShowSystemMonitorAsync
        }
      );
    }
    if (OperatingSystem.IsWindows())
    {
      apps = apps.Add(new InProcessMiniAppInfo()
      {
        Id = "com.sytazo.velsatec.task_manager",
        Name = "TaskManager",
        DisplayName = Lang.Current.MiniApp.TaskManager,
        IconKey = "TaskManager",
        Priority = 205,
        Execute = OpenTaskManagerAsync
      });
      apps = apps.Add(new InProcessMiniAppInfo()
      {
        Id = "com.sytazo.velsatec.run_cmd",
        Name = "RunCmd",
        DisplayName = Lang.Current.MiniApp.RunCmd,
        IconKey = "RunCmd",
        Priority = 206,
        Execute = OpenRunCmd
      });
    }

    // Added on every OS, and its DisplayName is a fixed literal rather than a Lang.Current lookup.
    apps = apps.Add(new InProcessMiniAppInfo()
    {
      Id = "com.sytazo.velsatec.usb_disk",
      Name = "UsbDisk",
      DisplayName = "U盘",
      SimplifiedChineseName = "U盘",
      TraditionalChineseName = "U盤",
      EnglishName = "USB Disk",
      IconKey = "UsbDisk",
      Priority = -1,
      Execute = OpenUsbDiskAsync
    });

    if (ClientEdition.Current.FeatureSwitches.ShowAllAppsInMiniApps)
    {
      // NeedHideMainWindowWhenClick is set to false only on this entry; the others leave it at its
      // default.
      apps = apps.Add(
          new InProcessMiniAppInfo()
          {
              Id = "com.sytazo.velsatec.all_apps",
              Name = "AllApps",
              DisplayName = Lang.Current.MiniApp.AllApps,
              SimplifiedChineseName = "全部应用",
              TraditionalChineseName = "全部應用",
              EnglishName = "All Apps",
              IconKey = "AllApps",
              Priority = -1,
              Execute = ShowAllApps,
              NeedHideMainWindowWhenClick = false
          }
      );
    }

    return apps;
  }

  private async Task<ImmutableArray<InProcessMiniAppInfo>> FindMiniAppsFromSelfProcess()
  {
    // Six fixed entries with priorities 200 to 204 and 270.
    var apps = new[]
    {
      new InProcessMiniAppInfo
      {
        Id = "com.sytazo.velsatec.keyboard",
        Name = "Keyboard",
        DisplayName = Lang.Current.MiniApp.Keyboard,
        IconKey = "Keyboard",
        Priority = 200,
        Execute = OpenKeyboardAsync
      },
      new InProcessMiniAppInfo
      {
        Id = "com.sytazo.velsatec.program_maximize",
        Name = "ProgramMaximize",
        DisplayName = Lang.Current.MiniApp.ProgramMaximize,
        IconKey = "ProgramMaximize",
        Priority = 201,
        Execute = MaximizeLastWindow
      },
      new InProcessMiniAppInfo
      {
        Id = "com.sytazo.velsatec.program_minimize",
        Name = "ProgramMinimize",
        DisplayName = Lang.Current.MiniApp.ProgramMinimize,
        IconKey = "ProgramMinimize",
        Priority = 202,
        Execute = MinimizeLastWindow
      },
      new InProcessMiniAppInfo
      {
        Id = "com.sytazo.velsatec.program_exit",
        Name = "ProgramExit",
        DisplayName = Lang.Current.MiniApp.ProgramExit,
        IconKey = "ProgramExit",
        Priority = 203,
        Execute = ExitLastWindow
      },
      new InProcessMiniAppInfo
      {
        Id = "com.sytazo.velsatec.folder",
        Name = "Folder",
        DisplayName = Lang.Current.MiniApp.Folder,
        IconKey = "Folder",
        Priority = 204,
        Execute = OpenSystemFolder
      },
      new InProcessMiniAppInfo
      {
        Id = "com.sytazo.velsatec.desktop_halfscreen",
        Name = "HalfScreen",
        DisplayName = Lang.Current.MiniApp.HalfScreen,
        IconKey = "HalfScreen",
        Priority = 270,
        Execute = OpenHalfScreenAsync
      },
    };

    // The desktop entry needs an awaited startup query, so it is built after the fixed array.
    var info = await this.GetDesktopMiniAppInfo();

    // The spread collection expression makes an ImmutableArray with the desktop entry last, seven
    // items in all.
    return [..apps, info];
  }

  private async Task<InProcessMiniAppInfo> GetDesktopMiniAppInfo()
  {
    // Only Item1 of the returned tuple is used.
    var isAutomaticBoot = (await VelsatecLauncherUtils.GetLauncherAndDesktopAssistantAutomaticStartup()).Item1;
    // Only a true value selects the launcher desktop entry; any other value falls through to the
    // system desktop entry.
    if (isAutomaticBoot == true)
    {
      return new InProcessMiniAppInfo
      {
        Id = "com.sytazo.velsatec.desktop",
            Name = "VelsatecDesktop",
            DisplayName = Lang.Current.MiniApp.VelsatecDesktop,
            IconKey = "VelsatecDesktop",
            ExcludeWindowFromScreenshot = true,
            Priority = 300,
            Execute = ShowVelsatecDesktopAsync
      };
    }

    // Shares the Id and Priority 300 of the launcher variant, so either way the list holds one
    // entry with that Id.
    return new InProcessMiniAppInfo
    {
      Id = "com.sytazo.velsatec.desktop",
        Name = "SystemDesktop",
        DisplayName = Lang.Current.MiniApp.SystemDesktop,
        IconKey = "SystemDesktop",
        Priority = 300,
        Execute = ShowSystemDesktopAsync
    };
  }

  private Task ShowAllApps(MiniAppInfoOpeningContext arg)
  {
    // If the command is not set, the null-conditional call does nothing and the task still
    // completes.
    UICommands.ShowAllAppsView?.Execute(null);
    return Task.CompletedTask;
  }

}
