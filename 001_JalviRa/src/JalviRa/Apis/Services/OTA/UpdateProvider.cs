using DotNetCampus.Logging;
using JalviRa.Apis.Services.OTA.Windows;
using Sytazo.AutoUpdater;
using Sytazo.AutoUpdater.Models;

namespace JalviRa.Apis.Services.OTA;

/// <summary>
/// Keeps JalviRa and the mini-apps it manages up to date. Created once at start: on Windows it starts
/// <see cref="AutoUpdaterWithEasiUpdate3"/>; elsewhere it checks JalviRa's own update through the board's OTA agent
/// over UDI a few seconds after start, then once a day. <see cref="UpdateApp"/> updates one installed app the same way.
/// </summary>
public class UpdateProvider
{
    private readonly IAutoUpdater _autoUpdater = new AutoUpdater(string.Empty);

    public UpdateProvider()
    {
        if (OperatingSystem.IsWindows())
        {
            new AutoUpdaterWithEasiUpdate3().Start();
        }
        else
        {
            _ = UpdateSelfAsync();
        }
    }

    private async Task UpdateSelfAsync()
    {
        // As on Windows: ten seconds after start, then every day.
        await Task.Delay(TimeSpan.FromSeconds(10)).ConfigureAwait(false);
        while (true)
        {
            await UpdateApp(IotConfig.IotUpdateAppName, IotConfig.IotOtaAppKey);
            await Task.Delay(TimeSpan.FromDays(1));
        }
    }

    /// <summary>
    /// Checks the app <paramref name="installedAppId"/> for an update and, when there is one, downloads and installs
    /// it. True when a new version was installed; false when there is none or a step failed.
    /// </summary>
    public async Task<bool> UpdateApp(string installedAppId, string? appKey)
    {
        appKey ??= string.Empty;
        try
        {
            var check = await _autoUpdater.CheckHasUpdateAsync(installedAppId, appKey);
            Log.Info($"[OTA] {installedAppId} 检查更新：{check.State}，是否有更新：{check.HasUpdate}，新的版本：{check.NewVersion} {check.Message}");
            if (check.State != GeneralState.Success || !check.HasUpdate)
            {
                return false;
            }

            var download = await _autoUpdater.DownloadAsync(installedAppId, appKey);
            Log.Info($"[OTA] {installedAppId} 下载新版本：{download.State}，{download.LocalFilePath} {download.Message}");
            if (download.State != GeneralState.Success)
            {
                return false;
            }

            var install = await _autoUpdater.InstallAsync(installedAppId, appKey);
            Log.Info($"[OTA] {installedAppId} 安装新版本：{install.State}，{install.NewVersion} {install.Message}");
            return install.State == GeneralState.Success;
        }
        catch (Exception e)
        {
            Log.Error($"[OTA] {installedAppId} 更新失败", e);
            return false;
        }
    }
}
