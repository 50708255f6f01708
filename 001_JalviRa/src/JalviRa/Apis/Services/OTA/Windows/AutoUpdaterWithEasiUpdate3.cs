/*
 * Checks for, downloads and installs a new version of the app through the EasiUpdate3 SDK. Start
 * does nothing without an OTA app key. Otherwise it waits ten seconds, then calls UpdateAsync once
 * a day for as long as the process runs. UpdateAsync runs three steps in order: query update info,
 * download, request install. It returns false at the first step that fails or throws.
 */
using Sytazo.EasiUpdate3SDK;
using Sytazo.EasiUpdate3SDK.Context;
using DotNetCampus.Logging;

namespace JalviRa.Apis.Services.OTA.Windows;

public class AutoUpdaterWithEasiUpdate3
{
    public void Start()
    {
        if (string.IsNullOrEmpty(IotConfig.IotOtaAppKey))
        {
            return;
        }

        // The task is not awaited, so Start returns at once and the loop runs in the background.
        StartInnerAsync();
    }

    private async Task StartInnerAsync()
    {
        // ConfigureAwait(false) lets the loop continue on a thread-pool thread instead of the
        // caller's context.
        await Task.Delay(TimeSpan.FromSeconds(10)).ConfigureAwait(false);
        while (true)
        {
            await UpdateAsync();

            // 每天重试一次。
            await Task.Delay(TimeSpan.FromDays(1));
        }
    }

    public async Task<bool> UpdateAsync()
    {
        try
        {
            // A fresh SDK instance is built on each attempt from the values IotConfig gives at
            // that moment, so a changed version is used on the next daily run.
            var sdk = new EasiUpdate3(IotConfig.IotUpdateAppName, IotConfig.GetVersion(), IotConfig.IotOtaAppKey);
            var res = await sdk.GetUpdateInfoAsync();
            Log.Info($"[OTA] 获取更新信息结果：{res.Success}, Message: {res.Message}, Code: {res.Code}");
            if (!res.Success)
            {
                return false;
            }

            if (res.Data != null)
            {
                Log.Info($"[OTA] 新版本信息：新的版本：{res.Data.DstVersionCode}，是否存在非希沃冰点：{res.Data.HasFreeze}，是否差分：{res.Data.Delta}，是否强制升级：{res.Data.IsForceUpdate}，请求Url：{res.Data.QueryUrl}，下载Url：{res.Data.DownloadUrl}，文件大小：{res.Data.FileSize}，文件哈希：{res.Data.FileMD5}");
            }

            // The download runs even when res.Data is null; only its own result decides whether
            // installation follows.
            var down = await sdk.DownloadLatestVersionAsync(false);
            Log.Info($"[OTA] 下载新版本结果：{down.Success}，{down.Message} {down.Code}");

            if (!down.Success)
            {
                return false;
            }

            // Installs for the current user into the folder the app started from.
            var info = new InstallInfo
            {
                UpdateType = UpdateType.CurrentUser,
                InstallPath = GetCurrentInstallPath(),
                ExcludeFreeze = true
            };
            var installBack = await sdk.RequestInstallAsync(info);
            Log.Info($"[OTA] 安装新版本结果：{installBack.Success}，{installBack.Message} {installBack.Code}");
            return installBack.Success;
        }
        catch (Exception e)
        {
            Log.Error("[OTA] 更新失败", e);
        }

        return false;
    }

    private static string GetCurrentInstallPath()
    {
        return Esb.Path.ApplicationStartupPath;
    }
}
