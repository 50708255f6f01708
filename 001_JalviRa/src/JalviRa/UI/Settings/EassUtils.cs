/*
 * Reads and writes the EASS switch through the UDI client at one shared path. Installation is
 * inferred from whether a read of that path returns any text, and the enabled state comes from the
 * parsed switch. Both reads log their failures and return false instead of throwing.
 */
using DotNetCampus.Logging;
using JalviRa.Apis;
using JalviRa.Apis.Services.Udi;

namespace JalviRa.UI.Settings;

/// <summary>
/// EASS（动态分配系统资源，单独安装的服务）的开关，经 UDI 读写
/// </summary>
public static class EassUtils
{
    private const string EassEnablePath = "/v1/eass/enable";

    /// <summary>
    /// EASS 是否已安装：已安装时 UDI 应答它的开关
    /// </summary>
    public static async Task<bool> GetIsEassInstalled(CancellationToken cancellationToken)
    {
        try
        {
            // A null or empty reply counts as not installed, the same as a failed request.
            return await Esb.UdiClient.GetStringAsync(EassEnablePath, cancellationToken) is { Length: > 0 };
        }
        catch (Exception e)
        {
            Log.Warn("[EassUtils] GetIsEassInstalled failed.", e);
            return false;
        }
    }

    /// <summary>
    /// 获取 EASS 是否启用；读不到时为 false
    /// </summary>
    public static async Task<bool> GetEassEnableStatus()
    {
        try
        {
            return await Esb.UdiClient.GetEnableAsync(EassEnablePath) == true;
        }
        catch (Exception e)
        {
            Log.Warn("[EassUtils] GetEassEnableStatus failed.", e);
            return false;
        }
    }

    /// <summary>
    /// 启用或停用 EASS
    /// </summary>
    public static void SetEassEnableStatus(bool enable)
    {
        // The returned task is discarded, so the caller neither waits for the write nor sees
        // whether it failed.
        _ = Esb.UdiClient.SetEnableAsync(EassEnablePath, enable);
    }
}
