/*
 * Holds the sidebar panel of multi-screen actions. Each button handler asks ISideBarService to
 * hide the sidebar without waiting for it, then runs one action. The actions are: starting the
 * blackboard with a three-screen position derived from display EDID names, launching the
 * cross-screen process with a monitor or screen-setting rectangle, or posting this control's
 * screen position to a local service to show a process switcher. The cross-screen and screen-mode
 * actions run only on Windows, and they first check their button's validity. If the button is not
 * valid, they show an orange toast on the current screen and launch nothing.
 */
using System.Net.Http;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Media;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using Sytazo.Net.WebServices.EventReport.Models;
using DotNetCampus.Logging;
using static JalviRa.Apis.Esb;
using JalviRa.Apis.Services.Foundation;
using JalviRa.Apis.Services.Helper;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Localizations;
using JalviRa.UI.SideBars.Views.Core;
using JalviRa.UI.Utils;
using JalviRa.Utils;
using Newtonsoft.Json;
using FridayConfig = JalviRa.Apis.Services.Foundation.FridayConfig;

namespace JalviRa.UI.SideBars.Views.SideModules;

public partial class MultiScreenModeView : UserControl
{
    /// <summary>
    /// 识别到的屏幕模式图片。
    /// </summary>
    public static readonly StyledProperty<IImage?> ScreenModeImageProperty
        = AvaloniaProperty.Register<MultiScreenModeView, IImage?>(
            nameof(ScreenModeImage), defaultBindingMode: Avalonia.Data.BindingMode.OneWay);

    /// <summary>
    /// 识别到的屏幕模式图片。
    /// </summary>
    public IImage? ScreenModeImage
    {
        get => GetValue(ScreenModeImageProperty);
        set => SetValue(ScreenModeImageProperty, value);
    }

    public MultiScreenModeView()
    {
        InitializeComponent();
    }

    private void BlackBoardButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // 隐藏侧边栏
        Container.Current.EnsureGet<ISideBarService>().HideAsync();
        // HideAsync is called but not awaited, so the blackboard starts while the sidebar may
        // still be hiding.
        StartBlackBoard();
    }

    private void CrossScreenButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // 隐藏侧边栏
        Container.Current.EnsureGet<ISideBarService>().HideAsync();
        ShowCrossScreenPlay();
    }

    private void ProcessSwitcherButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // 隐藏侧边栏
        Container.Current.EnsureGet<ISideBarService>().HideAsync();
        ShowProcessSwitcher();
    }

    /// <summary>
    /// 按钮点击，打开多屏环境中 ScreenMode 的菜单。
    /// </summary>
    private void ScreenModeButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // 隐藏侧边栏
        Container.Current.EnsureGet<ISideBarService>().HideAsync();
        ShowScreenModeSwitcher();
    }

    /// <summary>
    /// 启动黑板进程。
    /// </summary>
    private void StartBlackBoard()
    {
        var currentScreen = this.GetTopLevelWindow().SafeGetScreen();
        var callArgs = GetScreenArgs();
        // The start call's result goes straight to the result handler, together with the screen
        // the sidebar's window is on.
        EasiNoteHelper.HandlerStartEasiNoteResult(EasiNoteHelper.StartEasiNoteWithCloudOnlyArgs(callArgs),
            currentScreen);
        FridayConfig.EventReportAction.ReportEvent("interactive_blackboard_show", new EventParamDictionary(
            ("entrance_type", "侧边栏点击")));
    }

    /// <summary>
    /// 跨屏播放进程。
    /// </summary>
    private void ShowCrossScreenPlay()
    {
        if (OperatingSystem.IsWindows())
        {
            FridayConfig.EventReportAction.ReportEvent("interactive_screen_playing_click", new EventParamDictionary(0));
            var screen = this.GetTopLevelWindow().SafeGetScreen();
            var bounds = screen.Bounds;

            // An invalid button means no process is launched, and the user only sees the toast on
            // the sidebar's screen.
            if (!ButtonHelper.GetIsValid(CrossScreenButton))
            {
                Container.Current.EnsureGet<IWindowManager>().ShowToastWindow(
                    Lang.Get("MultiScreen.OnlyOneScreenPleasePluginMoreScreen"), TipColor.Orange, screen);
                return;
            }

            // The argument is x, y, width and height. For example, bounds X=1920, Y=0, Right=3840,
            // Bottom=1080 give --monitor="1920,0,1920,1080".
            CrossScreenHelper.StartMultiScreenWithArgs($"--monitor=\"{bounds.X},{bounds.Y}," +
                                                       $"{bounds.Right - bounds.X},{bounds.Bottom - bounds.Y}\"");
        }
    }

    /// <summary>
    /// 老师机显示 ScreenMode 的多屏切换菜单。
    /// </summary>
    private void ShowScreenModeSwitcher()
    {
        if (OperatingSystem.IsWindows())
        {
            FridayConfig.EventReportAction.ReportEvent("interactive_display_mode_click", new EventParamDictionary(0));
            var screen = this.GetTopLevelWindow().SafeGetScreen();
            var bounds = screen.Bounds;

            if (!ButtonHelper.GetIsValid(ScreenModeButton))
            {
                Container.Current.EnsureGet<IWindowManager>().ShowToastWindow(
                    Lang.Current.MultiScreen.OnlyOneScreenPleasePluginMoreScreen, TipColor.Orange, screen);
                return;
            }

            // Uses the same x, y, width and height format as the cross-screen launch, but under
            // the --screensetting switch.
            CrossScreenHelper.StartMultiScreenWithArgs($"--screensetting=\"{bounds.X},{bounds.Y}," +
                                                       $"{bounds.Right - bounds.X},{bounds.Bottom - bounds.Y}\"");
        }
    }

    /// <summary>
    /// Maps the sidebar's screen to a three-screen position. Direct EDID matches are tried in the
    /// order left, right, center, and the first hit wins. After that, it looks for a display entry
    /// with a different EDID name but the same rectangle. Anything unmatched ends at
    /// ThreeScreenCenter.
    /// </summary>
    private string GetScreenArgs()
    {
        // MH_Monitor
        // LH_Monitor
        // RH_Monitor
        var screen = this.GetTopLevelWindow().SafeGetScreen();
        if (MultiScreensDisplayInfoHelper.HasSpecificDisplayInfo(screen, "LH_Monitor"))
        {
            return "ThreeScreenLeft";
        }
        else if (MultiScreensDisplayInfoHelper.HasSpecificDisplayInfo(screen, "RH_Monitor"))
        {
            return "ThreeScreenRight";
        }
        else if (MultiScreensDisplayInfoHelper.HasSpecificDisplayInfo(screen, "MH_Monitor"))
        {
            return "ThreeScreenCenter";
        }

        // 有些设备 EDID 会把某个屏幕复制成 monitor，此处找到解决关键词
        var displayInfos = MultiScreensDisplayInfoHelper.DisplayInfos?.ToList();
        if (displayInfos is not null)
        {
            foreach (var displayInfo in displayInfos)
            {
                // Entries with the same EDID name as the screen's display name were already
                // covered by the direct checks, so only differently named entries are compared by
                // rectangle.
                if (displayInfo.EDIDName != screen.DisplayName)
                {
                    // monitor，但是屏幕信息，符合
                    if (MultiScreensDisplayInfoHelper.IsDisplayInfoEqualsMonitorRect(screen, displayInfo))
                    {
                        // 找到了复制 monitor 的屏幕
                        Log.Info($"[MultiScreen] 找到复制了 monitor 的原始屏幕 EDID: {displayInfo.EDIDName}");
                        // For example, a screen whose rectangle equals an entry named RH_Monitor
                        // gives ThreeScreenRight. An entry with any other name still maps to
                        // ThreeScreenCenter.
                        return displayInfo.EDIDName switch
                        {
                            "LH_Monitor" => "ThreeScreenLeft",
                            "RH_Monitor" => "ThreeScreenRight",
                            "MH_Monitor" => "ThreeScreenCenter",
                            _ => "ThreeScreenCenter"
                        };
                    }
                }
            }
        }
        else
        {
            Log.Warn("[MultiScreen] 没有拿到屏幕信息");
        }

        Log.Warn("[MultiScreen] 没有找到符合三屏EDID的屏幕");
        // This fallback is reached when display infos are null or when no entry's rectangle
        // matches, so the blackboard always gets a position.
        return "ThreeScreenCenter";
    }

    /// <summary>
    /// 侧边栏上显示进程切换器。
    /// </summary>
    private async void ShowProcessSwitcher()
    {
        // The control's top-left corner (0,0) is converted to screen coordinates and sent as an
        // integer point.
        var point = this.PointToScreen(new Point(0, 0));
        try
        {
            // The body is the point wrapped in InvokeParams and serialized as JSON with
            // Newtonsoft.
            var response = await Apis.Esb.UdiClient.PostAsync("/v1/seewoIfp/residentSideBar/switcher"
                , JsonConvert.SerializeObject(new InvokeParams<IntPoint>(new IntPoint(point.X, point.Y))));
            Log.Info($"[IwbSourceManager] ShowThreeScreenSwitcher {point.X},{point.Y} {response}");
        }
        catch (Exception ex)
        {
            // The method is async void, so this catch keeps request failures from escaping the
            // click handler; they are only logged.
            Log.Error("[IwbSourceManager] ShowThreeScreenSwitcher failed.", ex);
        }
    }
}
