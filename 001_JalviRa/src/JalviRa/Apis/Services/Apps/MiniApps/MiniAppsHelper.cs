/*
 * Maps mini app id strings to a run type, a platform and a configuration priority through three
 * fixed switch tables. It also turns a list of ids into UdiMiniAppInfo entries that carry the id,
 * platform and run type. Each table compares the whole id by ordinal string equality, so a
 * different casing or any extra text falls to the default arm. Ids missing from a table get its
 * default: the Web run type, the Linux platform or priority 100. The tables are independent, so a
 * new id has to be added to every table that should know it.
 */
using System.Collections.Immutable;
using System.Runtime.InteropServices;

namespace JalviRa.Apis.Services.Apps.MiniApps;

public static class MiniAppsHelper
{
    /// <summary>
    /// Yields one entry per input id in input order, with duplicates kept, so an empty input gives
    /// an empty array. Run type comes from the private table: desktop, desktop_annotation,
    /// keyboard, program_minimize, program_maximize, program_exit, run_cmd, folder and task_manager
    /// are Internal. desktop_spotlight, desktop_stopwatch, frost_screen, answer, metronome,
    /// widgetdayleft and pc are LinuxApp, and anything else is Web. For example, desktop_annotation
    /// becomes Both and Internal, while upload becomes Linux and Web.
    /// </summary>
    public static ImmutableArray<UdiMiniAppInfo> ToUdiMiniAppInfos(this ImmutableArray<string> ids)
    {
        List<UdiMiniAppInfo> list = [];
        list.AddRange(ids.Select(id => new UdiMiniAppInfo
        {
            AppId = id,
            Platform = GetPlatformById(id),
            RunType = GetRunTypeById(id),
        }));
        // The fresh array from ToArray is wrapped without a copy, and the list is dropped, so the
        // result cannot be changed through it.
        return ImmutableCollectionsMarshal.AsImmutableArray(list.ToArray());
    }

    // 为了保证升级能获取到全量小程序，不走下发配置
    private static int GetRunTypeById(string id) 
        => id switch
        {
            "com.sytazo.velsatec.desktop" => MiniAppRunType.Internal,
            "com.sytazo.velsatec.desktop_annotation" => MiniAppRunType.Internal,
            "com.sytazo.velsatec.desktop_halfscreen" => MiniAppRunType.Web,
            "com.sytazo.velsatec.desktop_luckyrandom" => MiniAppRunType.Web,
            "com.sytazo.velsatec.task_filetransfer" => MiniAppRunType.Web,
            "com.sytazo.velsatec.desktop_screenshot" => MiniAppRunType.Web,
            "com.sytazo.velsatec.desktop_timer" => MiniAppRunType.Web,
            "com.sytazo.velsatec.desktop_magnifier" => MiniAppRunType.Web,
            "com.sytazo.velsatec.keyboard" => MiniAppRunType.Internal,
            "com.sytazo.velsatec.desktop_rollcall" => MiniAppRunType.Web,
            "com.sytazo.velsatec.desktop_calendar" => MiniAppRunType.Web,
            "com.sytazo.velsatec.desktop_spotlight" => MiniAppRunType.LinuxApp,
            "com.sytazo.velsatec.desktop_stopwatch" => MiniAppRunType.LinuxApp,
            "com.sytazo.velsatec.frost_screen" => MiniAppRunType.LinuxApp,
            "com.sytazo.velsatec.answer" => MiniAppRunType.LinuxApp,
            "com.sytazo.velsatec.metronome" => MiniAppRunType.LinuxApp,
            "com.sytazo.velsatec.widgetdayleft" => MiniAppRunType.LinuxApp,
            "com.sytazo.velsatec.pc" => MiniAppRunType.LinuxApp,
            "com.sytazo.velsatec.program_minimize" => MiniAppRunType.Internal,
            "com.sytazo.velsatec.program_maximize" => MiniAppRunType.Internal,
            "com.sytazo.velsatec.program_exit" => MiniAppRunType.Internal,
            "com.sytazo.velsatec.run_cmd" => MiniAppRunType.Internal,
            "com.sytazo.velsatec.folder" => MiniAppRunType.Internal,
            "com.sytazo.velsatec.task_manager" => MiniAppRunType.Internal,
            _ => MiniAppRunType.Web
        };

    /// <summary>
    /// Only pc maps to None. luckyrandom, task_filetransfer, keyboard, rollcall, program_minimize,
    /// program_maximize, program_exit, run_cmd, folder and task_manager map to Linux, as does any
    /// unlisted id. Every other listed id maps to Both. Unlike the run type table, this one is
    /// public.
    /// </summary>
    public static int GetPlatformById(string id)
        => id switch 
        {
            "com.sytazo.velsatec.desktop" => MiniAppPlatform.Both,
            "com.sytazo.velsatec.desktop_annotation" => MiniAppPlatform.Both,
            "com.sytazo.velsatec.desktop_halfscreen" => MiniAppPlatform.Both,
            "com.sytazo.velsatec.desktop_luckyrandom" => MiniAppPlatform.Linux,
            "com.sytazo.velsatec.task_filetransfer" => MiniAppPlatform.Linux,
            "com.sytazo.velsatec.desktop_screenshot" => MiniAppPlatform.Both,
            "com.sytazo.velsatec.desktop_timer" => MiniAppPlatform.Both,
            "com.sytazo.velsatec.desktop_magnifier" => MiniAppPlatform.Both,
            "com.sytazo.velsatec.keyboard" => MiniAppPlatform.Linux,
            "com.sytazo.velsatec.desktop_rollcall" => MiniAppPlatform.Linux,
            "com.sytazo.velsatec.desktop_calendar" => MiniAppPlatform.Both,
            "com.sytazo.velsatec.desktop_spotlight" => MiniAppPlatform.Both,
            "com.sytazo.velsatec.desktop_stopwatch" => MiniAppPlatform.Both,
            "com.sytazo.velsatec.frost_screen" => MiniAppPlatform.Both,
            "com.sytazo.velsatec.answer" => MiniAppPlatform.Both,
            "com.sytazo.velsatec.metronome" => MiniAppPlatform.Both,
            "com.sytazo.velsatec.widgetdayleft" => MiniAppPlatform.Both,
            "com.sytazo.velsatec.program_minimize" => MiniAppPlatform.Linux,
            "com.sytazo.velsatec.program_maximize" => MiniAppPlatform.Linux,
            "com.sytazo.velsatec.program_exit" => MiniAppPlatform.Linux,
            "com.sytazo.velsatec.run_cmd" => MiniAppPlatform.Linux,
            "com.sytazo.velsatec.folder" => MiniAppPlatform.Linux,
            "com.sytazo.velsatec.task_manager" => MiniAppPlatform.Linux,
            "com.sytazo.velsatec.pc" => MiniAppPlatform.None,
            _ => MiniAppPlatform.Linux
        };
    
    /// <summary>
    /// Listed ids get distinct values from 1 to 30, and any other id gets 100, higher than every
    /// listed value. Some ids appear only here, such as self_study, all_apps, usb_disk and record,
    /// so the other tables give them their defaults. For example, record has priority 18, run type
    /// Web and platform Linux.
    /// </summary>
    public static int GetConfigPriorityById(string id)
        => id switch
        {
            "com.sytazo.velsatec.desktop" => 1,
            "com.sytazo.velsatec.desktop_annotation" => 2,
            "com.sytazo.velsatec.desktop_halfscreen" => 3,
            "com.sytazo.velsatec.desktop_luckyrandom" => 4,
            "com.sytazo.velsatec.pc" => 5,
            "com.sytazo.velsatec.desktop_timer" => 6,
            "com.sytazo.velsatec.desktop_stopwatch" => 7,
            "com.sytazo.velsatec.task_filetransfer" => 8,
            "com.sytazo.velsatec.read_aloud" => 9,
            "com.sytazo.velsatec.self_study" => 10,
            "com.sytazo.velsatec.desktop_screenshot" => 11,
            "com.sytazo.velsatec.all_apps" => 12,
            "com.sytazo.velsatec.keyboard" => 13,
            "com.sytazo.velsatec.usb_disk" => 14,
            "com.sytazo.velsatec.easiscreenperceptionminiapp" => 15,
            "com.sytazo.velsatec.desktop_magnifier" => 16,
            "com.sytazo.velsatec.desktop_rollcall" => 17,
            "com.sytazo.velsatec.record" => 18,
            "com.sytazo.velsatec.desktop_calendar" => 19,
            "com.sytazo.velsatec.desktop_spotlight" => 20,
            "com.sytazo.velsatec.frost_screen" => 21,
            "com.sytazo.velsatec.answer" => 22,
            "com.sytazo.velsatec.widgetdayleft" => 23,
            "com.sytazo.velsatec.metronome" => 24,
            "com.sytazo.velsatec.program_maximize" => 25,
            "com.sytazo.velsatec.program_minimize" => 26,
            "com.sytazo.velsatec.program_exit" => 27,
            "com.sytazo.velsatec.run_cmd" => 28,
            "com.sytazo.velsatec.folder" => 29,
            "com.sytazo.velsatec.task_manager" => 30,
            _ => 100
        };
}
