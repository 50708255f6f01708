/*
 * Gathers facts about the device: model and system version strings and a camera version from JSON
 * endpoints on Esb.UdiClient, a generation value from HardwareRecognizer flags, and whether an
 * attached USB device matches a vendor/product table. Each query catches its own exceptions, logs
 * them and returns null rather than throwing. GetCameraInfo combines the remote version with the
 * local USB check and builds a CameraInfo only when both succeed.
 */
using DotNetCampus.Logging;
using JalviRa.Apis;
using LibUsbDotNet.LibUsb;
using System.Text.Json.Nodes;

namespace JalviRa.Utils;

public static class IWBInfoHelper
{
    public static async Task<string?> GetIWBModel()
    {
        try
        {
            var expando = await Esb.UdiClient.GetJsonAsync("/v1/device/product/model");
            // Yields null when the response or its "value" member is absent; a value that is not a
            // string makes GetValue throw, which the catch turns into null.
            return expando?["value"]?.GetValue<string?>();
        }
        catch (Exception e)
        {
            Log.Error($@"[IWBInfoHelper] GetIWBModel failed.", e);
            return null;
        }
    }

    public static async Task<string?> GetIWBAndroidVersion()
    {
        try
        {
            var expando = await Esb.UdiClient.GetJsonAsync("/v1/system/version");
            return expando?["value"]?.GetValue<string?>();
        }
        catch (Exception e)
        {
            Log.Error($@"[IWBInfoHelper] GetIWBAndroidVersion failed.", e);
            return null;
        }
    }

    public static async Task<CameraInfo?> GetCameraInfo()
    {
        try
        {
            var expando = await Esb.UdiClient.GetJsonAsync("/v1/ups/internal/information?type=camera");
            // The conditions short-circuit, so the USB scan runs only after a non-empty
            // information array gives a string version in its first element. If any condition
            // fails, the method falls through to null.
            if (expando?["information"] is JsonArray { Count: > 0 } array &&
                array[0]?["version"]?.GetValue<string?>() is string version &&
                GetIsSXCamera() is { } isSX)
            {
                return new CameraInfo(version, isSX);
            }
        }
        catch (Exception e)
        {
            Log.Error($@"[IWBInfoHelper] GetCameraVersion failed.", e);
        }

        return null;
    }

    /// <summary>
    /// Flags are tested from the newest generation down, so if several are set the highest one
    /// wins.
    /// </summary>
    public static IwbGeneration GetIWBGeneration()
    {
        if (HardwareRecognizer.IsGeneration8Device)
        {
            return IwbGeneration.Generation8;
        }

        if (HardwareRecognizer.IsGeneration7Device)
        {
            return IwbGeneration.Generation7;
        }

        if (HardwareRecognizer.IsGeneration6Device)
        {
            return IwbGeneration.Generation6; 
        }

        if (HardwareRecognizer.IsGeneration5Device)
        {
            return IwbGeneration.Generation5;
        }

        return IwbGeneration.Unknown;
    }

    /// <summary>
    /// USB enumeration runs synchronously even when called from the async GetCameraInfo. It returns
    /// null if the listing is null or anything throws, and otherwise true or false from the table
    /// match.
    /// </summary>
    static bool? GetIsSXCamera()
    {
        var context = new UsbContext();
        var deviceList = context.List();
        try
        {
            // The mask keeps bits 1 to 3 of the interface class. For example, class 0x0E gives
            // 0x0E & 0x0E = 0x0E and passes, while 0x0A gives 0x0A and fails.
            var ret = deviceList?
                .Where(x => x.Info.Configurations.Any(y =>
                    y.Interfaces.Any(z => (z.Class & 0b1110) == 0b1110)))
                .ToList() is { } list
                    ? list.Any(x => SXCameraVidPids.TryGetValue(x.VendorId, out var productIds) && productIds.Contains(x.ProductId))
                    : (bool?)null;
            Log.Info($@"[IWBInfoHelper] GetIsSXCamera: {ret}");
            return ret;
        }
        catch (Exception e)
        {
            Log.Warn($@"[IWBInfoHelper] GetIsSXCamera failed.", e);
            return null;
        }
        finally
        {
            // Running this in finally releases the device list and the context on success and on
            // failure alike.
            deviceList?.Dispose();
            context.Dispose();
        }
    }

    /// <summary>
    /// Keys are vendor IDs. A device counts only when its vendor is present and its product ID is
    /// in that vendor's list.
    /// </summary>
    private static readonly Dictionary<int, IReadOnlyList<int>> SXCameraVidPids = new()
    {
        { 0x2542, [0x0C02, 0x0C03, 0x0C04, 0x0C0A, 0x0C10] },
    };

    public class CameraInfo
    {
        public string Version { get; }
        public bool IsSX { get; }

        public CameraInfo(string version, bool isSX)
        {
            Version = version;
            IsSX = isSX;
        }
    }
}
