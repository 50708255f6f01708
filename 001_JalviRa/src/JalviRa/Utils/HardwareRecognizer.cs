/*
 * Works out which hardware generation the app is running on and publishes the answer through
 * static flags and a completion task. CheckDevice takes one of three paths. A configured mock
 * marks the device as the generation-7 Future model. When the feature switch is on, a BIOS hash
 * fetched from the UDI service decides IsSytazoOps. Otherwise a polling loop combines a USB scan
 * for known MCUs with a product model name read from the UDI service. Every path ends by
 * completing DeviceRecognizedTask with true, so awaiting it signals only that detection finished,
 * and callers must read the flags afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using Sytazo.Mcu;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.EasiObservation;
using JalviRa.Native.Windows.NativeHelpers.Registry;
using LibUsbDotNet.LibUsb;
using Microsoft.Win32;

namespace JalviRa.Utils;

public static class HardwareRecognizer
{
    /// <summary>
    /// 支持多机台特性的设备标识
    /// </summary>
    private const string SupportedMultiDevice = "EG86EB";

    private const string BiosRegistryPath = @"HARDWARE\DESCRIPTION\System\BIOS";
    /// <summary>
    /// Third field of the string hashed in ComputeBiosHash; changing it changes every computed hash
    /// and therefore the IsSytazoOps outcome.
    /// </summary>
    private const string ComputeGuid = "ae79c0ad-98e2-4ce5-ab0b-105731dc13f8";

    #region 硬件检测流程

    /// <summary>
    /// CheckDevice completes this with true whether or not any generation was identified.
    /// </summary>
    private static readonly TaskCompletionSource<bool> DeviceRecognizedTaskCompletionSource =
        new TaskCompletionSource<bool>();

    public static Task<bool> DeviceRecognizedTask => DeviceRecognizedTaskCompletionSource.Task;

    /// <summary>
    /// 设备型号名称
    /// </summary>
    public static string DeviceModelName { get; private set; } = string.Empty;

    /// <summary>
    /// 五代机
    /// </summary>
    public static bool IsGeneration5Device { get; private set; } = false;

    /// <summary>
    /// 六代机
    /// </summary>
    public static bool IsGeneration6Device { get; private set; } = false;

    /// <summary>
    /// 八代机，可放在屏障后
    /// </summary>
    public static bool IsGeneration8Device { get; private set; } = false;

    /// <summary>
    /// 七代机，可放在屏障后
    /// </summary>
    public static bool IsGeneration7Device { get; private set; } = false;

    /// <summary>
    /// 六代及以后，不再是五代的设备
    /// </summary>
    public static bool IsGeneration6OrLaterDevice => IsGeneration6Device || IsGeneration7Device|| IsGeneration8Device;

    /// <summary>
    /// 七代机具体型号，若其不为七代机型号，则为 null
    /// </summary>
    public static Generation7ProductModel? Gen7ProductModel { get; private set; } = null;

    /// <summary>
    /// 八代机具体型号，若其不为八代机型号，则为 null
    /// </summary>
    public static Generation8ProductModel? Gen8ProductModel { get; private set; } = null;

    /// <summary>
    /// 是否多机台设备
    /// </summary>
    public static bool IsMultiDevice => DeviceModelName.Contains(SupportedMultiDevice);

    /// <summary>
    /// 是否是新款设备，即 1983 款的玻璃拼接设备
    /// </summary>
    public static bool IsFutureModelDevice => Gen7ProductModel == Generation7ProductModel.Future;

    /// <summary>
    /// 是否是 ops 机台
    /// </summary>
    public static bool IsSytazoOps { get; private set; } = false;

    /// <summary>
    /// Once a USB scan succeeds, WaitForDeviceCheck stops rescanning in later rounds; nothing
    /// resets it to false.
    /// </summary>
    private static bool _updateByUsbDeviceSuccess = false;

    /// <summary>
    /// 检查设备
    /// </summary>
    public static async Task CheckDevice()
    {
        // The mock path sets the Future model and the generation-7 flag without touching USB or
        // the UDI service, which makes IsFutureModelDevice true.
        if (Container.Current.EnsureGet<EasiObservationConfigurator>().OpenAdaptedDeviceMock)
        {
            Log.Info("[Hardware] 适配设备模拟开启");
            Gen7ProductModel = Generation7ProductModel.Future;
            IsGeneration7Device = true;
        }
        else
        {
            // The ops path sets only IsSytazoOps; no generation flag or model name is filled in.
            if (ClientEdition.Current.FeatureSwitches.NeedDetectSytazoOps)
            {
                await CheckOpsByUdi();
            }
            else
            {
                await WaitForDeviceCheck();
            }
        }
        DeviceRecognizedTaskCompletionSource.SetResult(true);
    }

    private static async Task CheckOpsByUdi()
    {
        // On non-Windows platforms nothing runs, so IsSytazoOps keeps its false default.
        if (OperatingSystem.IsWindows())
        {
            if (await TryUpdateIsSytazoOpsOnWindowsAsync())
            {
                return;
            }

            Log.Info("第一次检测 Sytazo Ops 失败");
            // One first try plus up to 20 retries 5 seconds apart gives about 100 seconds. A retry
            // happens only when no BIOS value could be read, because a mismatching hash still
            // counts as success.
            for (int i = 0; i < 20; i++)
            {
                Thread.Sleep(5000);
                if (await TryUpdateIsSytazoOpsOnWindowsAsync())
                {
                    return;
                }
            }

            Log.Info("100s内检测 Sytazo Ops 失败");
        }
    }

    private static async Task WaitForDeviceCheck()
    {
        // 60 rounds 5 seconds apart give about 5 minutes. The loop exits early only when the model
        // name identifies generation 7 or 8, so a device found only by USB as generation 5 or 6
        // keeps polling for the full period.
        for (int i = 0; i < 60; i++)
        {
            if (!_updateByUsbDeviceSuccess)
            {
                _updateByUsbDeviceSuccess = TryUpdateByUsbDevice();
            }

            if (await TryUpdateByProductModel())
            {
                return;
            }

            await Task.Delay(5000);
        }

        Log.Info($"[Hardware] 5min 内检测一体机机型失败");
    }

    /// <summary>
    /// Keeps USB devices with vendor id 8183 and tests each in this order: product id 3878, then
    /// the two generation-6 MCUs, then the generation-7 check, then the generation-8 check. The
    /// first match sets its flag and returns true; a device that matches nothing is skipped.
    /// </summary>
    private static bool TryUpdateByUsbDevice()
    {
        using UsbContext usb = new();
        using UsbDeviceCollection? devices = usb.List();
        List<IUsbDevice>? mcuEloDevices = devices?
            .Where(d => d.VendorId == 8183)
            .ToList();

        if (mcuEloDevices?.Any() == true)
        {
            foreach (IUsbDevice d in mcuEloDevices)
            {
                if (d.ProductId == 3878)
                {
                    Log.Info($"[Hardware] 发现 5代机 Mcu: {d.VendorId:X4}:{d.ProductId:X4} rev:{d.Info.Device:X4}");
                    IsGeneration5Device = true;
                    return true;
                }

                // Carries the product id, vendor id and device revision so the McuHunter
                // comparisons can also take the revision into account.
                UsbId mcuUsb = new(d.ProductId, d.VendorId, "", d.Info.Device);

                if (mcuUsb.IsSameMcu(McuHunter.McuVI) || mcuUsb.IsSameMcu(McuHunter.McuVIAbroad))
                {
                    Log.Info($"[Hardware] 发现 6代机 Mcu: {d.VendorId:X4}:{d.ProductId:X4} rev:{d.Info.Device:X4}");
                    IsGeneration6Device = true;
                    return true;
                }

                if (mcuUsb.IsGeneration7Device())
                {
                    Log.Info($"[Hardware] 发现 7代机 Mcu: {d.VendorId:X4}:{d.ProductId:X4} rev:{d.Info.Device:X4}");
                    IsGeneration7Device = true;
                    return true;
                }

                if (mcuUsb.IsGeneration8Device())
                {
                    Log.Info($"[Hardware] 发现 8代机 Mcu: {d.VendorId:X4}:{d.ProductId:X4} rev:{d.Info.Device:X4}");
                    IsGeneration8Device = true;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Every call with a non-empty name overwrites both model enums and both flags. A name that
    /// maps to Unknown for both therefore clears a generation-7 flag set earlier by USB. The name
    /// is still stored, and the method returns false.
    /// </summary>
    private static async Task<bool> TryUpdateByProductModel()
    {
        string? deviceModelName = await GetProductModelNameByUdi();
        if (!string.IsNullOrEmpty(deviceModelName))
        {
            DeviceModelName = deviceModelName;
            Gen7ProductModel = Generation7Helper.GetGeneration7ProductModel(deviceModelName);
            IsGeneration7Device = Gen7ProductModel != Generation7ProductModel.Unknown;
            Gen8ProductModel = Generation8Helper.GetGeneration8ProductModel(deviceModelName);
            IsGeneration8Device = Gen8ProductModel != Generation8ProductModel.Unknown;
            Log.Info($"[Hardware] 一体机型号 {deviceModelName}, 是否七代机 {IsGeneration7Device}，款式 {Gen7ProductModel}, 是否八代机 {IsGeneration8Device}，款式 {Gen8ProductModel}");
            return IsGeneration7Device || IsGeneration8Device;
        }

        return false;
    }

    #endregion

    /// <summary>
    /// Returns null on an empty response, a failed request or parse, or a missing name, so the
    /// caller treats all of these the same way.
    /// </summary>
    private static async Task<string?> GetProductModelNameByUdi()
    {
        try
        {
            string result = await Apis.Esb.UdiClient.GetStringAsync("/v1/device/product/model");
            if (!string.IsNullOrEmpty(result))
            {
                ProductModel? model = JsonSerializer.Deserialize(result, HardwareModelContext.Default.ProductModel);
                return model?.Name;
            }
        }
        catch (Exception e)
        {
            Log.Error("[Hardware] GetProductModelNameByUdi Failed", e);
        }

        return null;
    }

    [SupportedOSPlatform("windows")]
    private static async Task<bool> TryUpdateIsSytazoOpsOnWindowsAsync()
    {
        try
        {
            var biosResult = await GetBiosInfoByUdi();
            if (!string.IsNullOrEmpty(biosResult))
            {
                // The service returns Base64 bytes, which are rendered as uppercase hex. Because
                // the computed hash is lowercase hex, the comparison below ignores case.
                var hashArray = Convert.FromBase64String(biosResult);
                var hashBiosUpper = string.Join(
                    "",
                    hashArray.Select(c => c.ToString("X2"))
                );
                var hashComputed = ComputeBiosHash();
                IsSytazoOps = hashComputed.Equals(hashBiosUpper, StringComparison.OrdinalIgnoreCase);
                Log.Info($"[Bios] Hash from Bios: {hashBiosUpper}, Hash computed: {hashComputed}, IsSytazoOps: {IsSytazoOps}");
                return true;
            }
        }
        catch (Exception e)
        {
            Log.Error("TryUpdateIsSytazoOpsOnWindowsAsync failed.", e);
        }
        return false;
    }

    [SupportedOSPlatform("windows")]
    private static string ComputeBiosHash()
    {
        // Release date, version and ComputeGuid are joined with '|', encoded as UTF-16
        // little-endian and hashed with SHA-256, which gives 64 lowercase hex characters.
        var bios_release_date = RegistryScripts.Read(RegistryHive.LocalMachine, BiosRegistryPath, "BIOSReleaseDate");
        var bios_version = RegistryScripts.Read(RegistryHive.LocalMachine, BiosRegistryPath, "BIOSVersion");
        var computeString = $"{bios_release_date}|{bios_version}|{ComputeGuid}";
        Log.Info($"[Bios] computeString: {computeString}");
        var computeBytes = Encoding.Unicode.GetBytes(computeString);
        using var sha256 = SHA256.Create();
        var hashBytes = sha256.ComputeHash(computeBytes);
        var hashBuilder = new StringBuilder();
        foreach (var b in hashBytes)
        {
            hashBuilder.Append(b.ToString("x2"));
        }

        return hashBuilder.ToString();
    }
    private static async Task<string?> GetBiosInfoByUdi()
    {
        try
        {
            // Asks the service for a named firmware environment variable. The JSON reply's Result
            // field holds the Base64 string read by the caller.
            var result = await Apis.Esb.UdiClient.PostStringAsync("/v1/iris/system/firmwareEnvironmentVariable",
                """{"name":"SytazoHashKey","guid":"{67a17184-a208-4bb6-b601-4a4dcf628ef0}","dataLength":48}""");

            Log.Info($"GetBiosInfoByUdi:{result}");
            // A null reply becomes an empty string. Deserializing that throws a JsonException,
            // which the catch below logs before returning null.
            var model = JsonSerializer.Deserialize(result ?? "", HardwareModelContext.Default.BiosHash);
            return model?.Result;
        }
        catch (Exception e)
        {
            Log.Error("[Hardware] GetBiosInfoByUdi Failed", e);
        }

        return null;
    }
}
