/*
 * Copies the device's pen type into the DoubleColorPen registry value, only on Windows
 * eighth-generation devices. InitDoubleColorPenTypeAsync first waits for hardware recognition and
 * then subscribes to pen-type notifications. It then reads the current value, retrying once. The
 * initial read and every later notification both end in TryUpdateRegistryByValue.
 */
using System;
using System.Threading.Tasks;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Udi;
using JalviRa.Native.Windows.NativeHelpers.Registry;
using JalviRa.Utils;
using Microsoft.Win32;

namespace JalviRa.Apis.Services.Helper;

public class DoubleColorPenHelper
{
    private const string DoubleColorPenTypePath = @"SOFTWARE\ResidentSideBar";
    private const string DoubleColorPenTypeKey = @"DoubleColorPen";

    private const string DefaultDoubleColorPenType = @"PEN_DEFAULT";

    public async Task InitDoubleColorPenTypeAsync()
    {
        if (!OperatingSystem.IsWindows())
            return;
        // 等待是否八代机识别完成
        await HardwareRecognizer.DeviceRecognizedTask;
        // 是八代机才需要进入后续流程
        if (!HardwareRecognizer.IsGeneration8Device)
            return;
        // 添加事件监听
        Esb.UdiClient.AddHandler("/v1/device/pen/type", OnDoubleColorPenTypeChanged);
        // 取一次数值
        var value = await Esb.UdiClient.GetStringValueAsync("/v1/device/pen/type");
        // 没拿到值的情况下尝试通过轮询取值
        for (int count = 1; string.IsNullOrEmpty(value) && count > 0; count--)
        {
            // Because count starts at 1, the loop runs at most once. An empty first answer gets a
            // single retry after two seconds. If the value is still empty,
            // TryUpdateRegistryByValue only logs a warning.
            await Task.Delay(2000);
            value = await Esb.UdiClient.GetStringValueAsync("/v1/device/pen/type");
        }
        
        // 最后更新到注册表
        TryUpdateRegistryByValue(value);
    }

    private void OnDoubleColorPenTypeChanged(string content)
    {
        // 非法状态，断言退出
        if (!OperatingSystem.IsWindows())
            return;
        // 更新注册表
        TryUpdateRegistryByValue(UdiStringValueObject.FromJson(content).Value);
    }

    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    static void TryUpdateRegistryByValue(string? value)
    {
        // For example, "PEN_DEFAULT" writes DWORD 0 and any other non-empty string writes 1. Null
        // or "" leaves the registry untouched.
        switch (value)
        {
            case null or "":
                Log.Warn("[DoubleColorPen] TryUpdateRegistryByValue: value is null or empty.");
                break;
            // 更新为 0
            case DefaultDoubleColorPenType:
                RegistryScripts.Write32(RegistryHive.LocalMachine, DoubleColorPenTypePath, DoubleColorPenTypeKey, 0,
                    RegistryValueKind.DWord);
                break;
            // 写入 1
            default:
                RegistryScripts.Write32(RegistryHive.LocalMachine, DoubleColorPenTypePath, DoubleColorPenTypeKey, 1,
                    RegistryValueKind.DWord);
                break;
        }
    }
}
