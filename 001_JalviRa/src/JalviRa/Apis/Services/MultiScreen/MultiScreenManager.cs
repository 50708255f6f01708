/*
 * Coordinates side bars and program starts on multi-screen devices. The constructor subscribes to
 * half-screen and tap notifications, then starts Initialize without awaiting it. Initialize waits
 * for hardware recognition, refreshes side bars and checks the primary screen. It then hooks
 * source switching on three-screen devices, and on multi or future-model devices it waits for a
 * matching MCU before a silent start. In copy mode, half-screen-off notifications become
 * half-screen requests for the other screen, and a tap starts the program on the tapped screen.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Platform;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Foundation;
using JalviRa.Apis.Services.Helper;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Apis.Services.Udi;
using JalviRa.Utils;
using JalviRa.Utils.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using FridayConfig = JalviRa.Apis.Services.Foundation.FridayConfig;

namespace JalviRa.Apis.Services.MultiScreen;

public class MultiScreenManager
{
    public MultiScreenManager()
    {
        // Each handler passes its own path as eventName, which decides the request that follows.
        Esb.UdiClient.AddHandler("/v1/system/screen/half/enable/left", content =>
        {
            HandleHalfScreen(content, "/v1/system/screen/half/enable/left");
        });
        Esb.UdiClient.AddHandler("/v1/system/screen/half/enable/right", content =>
        {
            HandleHalfScreen(content, "/v1/system/screen/half/enable/right");
        });
        Esb.UdiClient.AddHandler("/v1/system/screen/half/enable", content =>
        {
            HandleHalfScreen(content, "/v1/system/screen/half/enable");
        });

        // 专业版右侧轻触白板
        Esb.UdiClient.AddHandler("/v1/velsatecIfp/gesture/tap", HandleVelsatecIfpGestureTap);

        // This call is not awaited, so the constructor returns at once while initialization
        // continues.
        Initialize();
    }

    private async Task Initialize()
    {
        await HardwareRecognizer.DeviceRecognizedTask;
        if (HardwareRecognizer.IsGeneration7Device || HardwareRecognizer.IsGeneration8Device)
        {
            Container.Current.EnsureGet<IWindowManager>().RefreshSideBarWindows();
        }

        MultiScreensDisplayInfoHelper.CheckPrimaryScreen();

        // 是三联屏设备走三联屏逻辑
        if (HardwareRecognizer.IsFutureModelDevice)
        {
            HandleThreeScreen();
        }

        // 是未来款或者多拼设备启动大块壳子
        if ((HardwareRecognizer.IsMultiDevice || HardwareRecognizer.IsFutureModelDevice))
        {
            var usbId = Sytazo.Mcu.McuHunter.GetOrFindMcu();
            var is7Generation = usbId is not null && Sytazo.Mcu.Generation7Helper.IsGeneration7Device(usbId);
            Log.Info($"当前是未来款或者多拼设备！初次通过HID设备判断是否七代机：{is7Generation} {usbId?.DeviceName} {usbId?.Pid}");
            // Polls every second until GetOrFindMcu returns a device that Generation7Helper
            // accepts; a null result counts as not found. The silent start below waits for this
            // loop to end.
            while (!is7Generation)
            {
                // 没有找到MCU设备的时候，等待1秒后再找一次
                await Task.Delay(1000);
                usbId = Sytazo.Mcu.McuHunter.GetOrFindMcu();
                is7Generation = usbId is not null && Sytazo.Mcu.Generation7Helper.IsGeneration7Device(usbId);
            }

            Log.Info($"当前是未来款或者多拼设备！最终通过HID设备判断是否七代机：{is7Generation} {usbId?.DeviceName} {usbId?.Pid}");

            // The start result is not shown to the user here.
            EasiNoteHelper.StartEasiNoteWithCloudOnlyArgs(EasiNoteHelper.SilentStartArgument);
        }
    }

    private void HandleHalfScreen(string content, string eventName)
    {
        try
        {
            // Only an off notification in copy mode leads to any action; on notifications and
            // other display modes are ignored. A combined-path notification whose primary name is
            // neither LH_Monitor nor RH_Monitor posts nothing.
            var udiObj = UdiEnableObject.FromJson(content);
            var displayInfos = MultiScreensDisplayInfoHelper.DisplayInfos?.ToList();

            // 处理复制模式下的降半屏关闭通知
            if (udiObj.Enable == false && MultiScreensDisplayInfoHelper.IsCurrentCopyMode(displayInfos))
            {
                Log.Info($"复制模式下收到降半屏关闭通知 {eventName}");

                // 默认行为：关闭降半屏操作时左侧窗口降H下半屏幕、右侧窗口降H上半屏幕
                // 半屏事件转换：左侧窗口降H下半屏幕、右侧窗口降H上半屏幕
                if (eventName.Equals("/v1/system/screen/half/enable"))
                {
                    // EDID 序号为 0 的显示器名称为 LH_Monitor 时
                    if (MultiScreensDisplayInfoHelper.PrimaryEDIDName == "LH_Monitor")
                    {
                        // 与右侧窗口不同求降右侧屏幕H上半屏幕
                        HalfScreenHelper.HalfScreenRight(false);
                    }
                    // EDID 序号为 0 的显示器名称为 RH_Monitor 时
                    else if (MultiScreensDisplayInfoHelper.PrimaryEDIDName == "RH_Monitor")
                    {
                        // 与左侧窗口不同求降左侧屏幕H下半屏幕
                        HalfScreenHelper.HalfScreenLeft(false);
                    }
                }
                // 左侧半屏事件转换：左侧窗口降H下半屏幕、右侧窗口降H上半屏幕
                else if (eventName.Equals("/v1/system/screen/half/enable/left"))
                {
                    // Example: a left-off notification with RH_Monitor as primary posts to the
                    // combined path. With LH_Monitor or any other name, the right path is posted
                    // instead.
                    if (MultiScreensDisplayInfoHelper.PrimaryEDIDName == "RH_Monitor")
                    {
                        // 左侧半屏事件通知在下半屏幕上
                        HalfScreenHelper.HalfScreen(false);
                    }
                    else
                    {
                        // 求降右侧屏幕H上半屏幕
                        HalfScreenHelper.HalfScreenRight(false);
                    }
                }
                // 右侧半屏事件转换：左侧窗口降H上半屏幕、右侧窗口降H下半屏幕
                else
                {
                    // This mirrors the left case: right-off with LH_Monitor as primary posts the
                    // combined path, and anything else posts the left path. Any eventName other
                    // than the first two arrives here.
                    if (MultiScreensDisplayInfoHelper.PrimaryEDIDName == "LH_Monitor")
                    {
                        // 右侧半屏事件通知在下半屏幕上
                        HalfScreenHelper.HalfScreen(false);
                    }
                    else
                    {
                        // 求降左侧屏幕H下半屏幕
                        HalfScreenHelper.HalfScreenLeft(false);
                    }
                }    
            }
        }
        catch (Exception ex)
        {
            Log.Error($"HandleHalfScreen {eventName} failed", ex);
        }
    }
    
    private async void HandleVelsatecIfpGestureTap(string content)
    {
        try
        {
            Log.Info($"收到屏幕叩击的通知 : {content}");
            var json = JsonConvert.DeserializeObject<JObject>(content);
            // The payload needs a non-empty commandline, which becomes the whole argument string
            // without the CloudOnly prefix. Without it, the tap does nothing.
            var args = json?["commandline"]?.Value<string>();
            if (string.IsNullOrEmpty(args))
            {
                return;
            }
            var location = json?["screenLocation"]?.Value<string>();
            // screenLocation may be absent, in which case null is passed on. The screen found only
            // places the failure toast.
            var screen = await MultiScreensDisplayInfoHelper.GetMonitorByScreenLocation(location);
            // The event report below is sent whatever the start result was.
            EasiNoteHelper.HandlerStartEasiNoteResult(EasiNoteHelper.TryStartEasiNoteWithArgs(args), screen);

            // 专业版埋点：白板窗口显示。
            Services.Foundation.FridayConfig.EventReportAction.ReportEvent("interactive_blackboard_show", new()
            {
                {"entrance_type", "手势操作"},
            });
        }
        catch (Exception e)
        {
            Log.Error("解析叩击Udi通知异常", e);
        }
    }

    private void HandleThreeScreen()
    {
        Log.Info("检测到三联屏设备");
        // The handler is subscribed before CurrentSource is read, so later switches are still
        // handled even when the startup check returns early.
        IwbSourceManager.Instance.SourceChanged += InstanceOnSourceChanged;
        var source = IwbSourceManager.Instance.CurrentSource;
        // At startup a null source counts as PC. The event handler compares only with "PC", so
        // there a null source counts as non-PC.
        if (source is null or "PC")
        {
            return;
        }

        SwitchToNonPcChannel();
    }
    
    private void HideNonPrimarySideBarWindows()
    {
        var windowManager = Container.Current.EnsureGet<IWindowManager>();
        windowManager.HideNonPrimarySideBarWindows();
    }

    private void ShowNonPrimarySideBarWindows()
    {
        var windowManager = Container.Current.EnsureGet<IWindowManager>();
        windowManager.ShowNonPrimarySideBarWindows();
    }

    private void SwitchToNonPcChannel()
    {
        HideNonPrimarySideBarWindows();
        // This makes two starts, "-m CloudOnly ThreeScreenLeft" and then "-m CloudOnly
        // ThreeScreenRight", and their results are not checked.
        EasiNoteHelper.StartEasiNoteWithCloudOnlyArgs(EasiNoteHelper.MultiScreenLeftArgument);
        EasiNoteHelper.StartEasiNoteWithCloudOnlyArgs(EasiNoteHelper.MultiScreenRightArgument);
    }

    private void InstanceOnSourceChanged(object? sender, EventArgs e)
    {
        // Each switch to a non-PC source hides the non-primary side bars and starts both side
        // instances again. A switch back to PC shows the side bars again.
        if (IwbSourceManager.Instance.CurrentSource != "PC")
        {
            SwitchToNonPcChannel();
        }
        else
        {
            ShowNonPrimarySideBarWindows();
        }
    }
}
