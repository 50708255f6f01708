/*
 * Asks a remote update endpoint whether a newer version exists, turns the JSON reply into an
 * UpdateInfo, and downloads the package into a fresh temporary folder while reporting progress.
 * CheckUpdate and Download share UpdateInfo, IsDownloading, IsDownloaded, CurrentDownloadProgress
 * and DownloadFilePath. Download only works after CheckUpdate has stored an UpdateInfo with a
 * download URL; otherwise it reports failure. When CheckUpdate receives different info, it clears
 * the download state, and a download in progress sees that its captured UpdateInfo reference no
 * longer matches and stops. Each progress update is stored as well as raised, so late subscribers
 * can read the last state.
 */
using System;
using System.Buffers;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DotNetCampus.Logging;
using JalviRa.Utils;
using Newtonsoft.Json.Linq;

namespace JalviRa.Apis.Services.SystemUpdate;

/// <summary>
/// 系统升级服务
/// </summary>
class SystemUpdateService : ISystemUpdateService
{
    public SystemUpdateService()
    {
    }

    public UpdateInfo? UpdateInfo { get; private set; }

    public bool IsDownloading { get; private set; } = false;

    /// <summary>
    /// 当前的下载进度
    /// </summary>
    public SystemUpdateDownloadProgressEventArgs? CurrentDownloadProgress { get; private set; } = null;

    public bool IsDownloaded { get; private set; } = false;

    /// <summary>
    /// This is set as soon as the target file is created, before any bytes have been written.
    /// </summary>
    public string? DownloadFilePath { get; private set; }

    /// <summary>
    /// T下载过程，从0-L
    /// Args代表已下载的部分
    /// 只要事件释放了，一定需要自己调用移除事件，不然UI会错误地更新
    /// </summary>
    public event EventHandler<SystemUpdateDownloadProgressEventArgs>? DownloadProgress;

    /// <summary>
    /// 检查更新
    /// </summary>
    /// <returns></returns>
    public async Task<UpdateInfo?> CheckUpdate()
    {
        UpdateInfo? newUpdateInfo = null;
        try
        {
            // A fixed fallback is used when no MAC address can be read, so the query string always
            // has a value.
            var deviceMacAddress = MacAddressHelper.GetMacAddress() ?? "00:00:00:00:00:00";
            var versionCode = FamilyBucketUtils.GetFamilyBucketVersion();
            if (string.IsNullOrEmpty(versionCode))
                versionCode = "1.0.0.9";
            var updateUrl = $"http://update.example/api/v1/update?appKey=YOUR_APP_KEY" +
                $"&versionCode={versionCode}&platform=windows_app&deviceMac={deviceMacAddress}";

            var http = new HttpClient();
            var responseJson = await http.GetStringAsync(updateUrl);
            var response = JObject.Parse(responseJson);
            // The `is true` pattern treats a missing, null or false hasUpdate as no update.
            if (response["hasUpdate"]?.Value<bool?>() is true)
            {
                var version = response["targetVersionCode"]?.Value<string>();
                // All four fields must be present. If any one is missing, the whole reply is
                // discarded and newUpdateInfo stays null.
                if (version != null &&
                response["fileSize"]?.Value<long?>() is long fileSize &&
                response["updateDesc"]?.Value<string>() is string description &&
                response["downloadUrl"]?.Value<string>() is string downloadUrl)
                {
                    // 计算文件大小，用适当的格式写到FileSize 里。
                    var fileSizeString = fileSize switch
                    {
                        > 1024 * 1024 * 1024L => $"{fileSize / 1024 / 1024 / 1024} GB",

                        > 1024 * 1024L => $"{fileSize / 1024 / 1024} MB",

                        > 1024L => $"{fileSize / 1024} KB",

                        _ => $"{fileSize} bytes",
                    };

                    newUpdateInfo = new UpdateInfo(version, fileSizeString, description, downloadUrl);
                }
                else
                {
                    newUpdateInfo = null;
                }
            }
            else
            {
                newUpdateInfo = null;
            }
        }
        catch (Exception ex)
        {
            Log.Error("[SystemUpdateService] GetUpdateInfo Error", ex);
            // On any network or parse error, the previous UpdateInfo is returned and the download
            // state is left unchanged.
            return UpdateInfo;
        }

        // 更新信息改变后，所有下载都作废
        if (UpdateInfo == null)
        {
            UpdateInfo = newUpdateInfo;
        }
        else if (UpdateInfo != null && !UpdateInfo.Equals(newUpdateInfo))
        {
            IsDownloaded = false;
            IsDownloading = false;
            CurrentDownloadProgress = null;
            UpdateInfo = newUpdateInfo;
        }

        // 如果文件被移除了，需要重新下载
        if (IsDownloaded && !File.Exists(DownloadFilePath))
        {
            IsDownloaded = false;
        }
        return UpdateInfo;
    }

    /// <summary>
    /// 开始更新
    /// </summary>
    /// <returns></returns>
    public async Task<bool> Download()
    {
        // A second caller during a download gets false at once; it does not wait for the running
        // download.
        if (IsDownloading)
        {
            return false;
        }

        if (IsDownloaded)
        {
            return true;
        }

        // The flag is set before the first await, so an overlapping call already sees it.
        IsDownloading = true;
        // This snapshot is compared by reference against UpdateInfo after each chunk, to detect
        // that a later CheckUpdate replaced it.
        var updateInfo = UpdateInfo;
        try
        {
            var downloadUrl = updateInfo?.DownloadUrl;
            if (downloadUrl != null)
            {
                var http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
                var response = await
                    http.GetAsync(downloadUrl, HttpCompletionOption.ResponseHeadersRead);
                response.EnsureSuccessStatusCode();

                // If the server sends no Content-Length, the reported total is 0.
                var lengthLong = response.Content.Headers.ContentLength ?? 0;
                var stream = await response.Content.ReadAsStreamAsync();
                var totalRead = 0;

                var fileName = Path.GetFileName(downloadUrl);
                // A new GUID folder for each download keeps FileMode.CreateNew from colliding with
                // a file left by an earlier run.
                var downloadFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                Directory.CreateDirectory(downloadFolder);
                var downloadFilePath = Path.Combine(downloadFolder, fileName);
                DownloadFilePath = downloadFilePath;

                using (var file = new FileStream(downloadFilePath, FileMode.CreateNew, FileAccess.ReadWrite))
                {
                    var bufferSize = 1024 * 80;
                    var buffer = ArrayPool<byte>.Shared.Rent(bufferSize);
                    try
                    {
                        int read;
                        do
                        {
                            // A read of 0 bytes ends the loop. The empty write that follows it
                            // changes nothing, and one more progress event is still raised.
                            read = await stream.ReadAsync(buffer);
                            await file.WriteAsync(buffer.AsMemory(0, read));
                            totalRead += read;

                            if (updateInfo != UpdateInfo)
                            {
                                // After a stale break, the state is left as CheckUpdate reset it,
                                // and control falls through to return false without raising any
                                // event.
                                break;
                            }

                            StoreAndFireDownloadProgress(new SystemUpdateDownloadProgressEventArgs(totalRead, lengthLong, false, false));
                        } while (read != 0);
                    }
                    finally
                    {
                        ArrayPool<byte>.Shared.Return(buffer);
                    }

                    if (updateInfo == UpdateInfo)
                    {
                        IsDownloading = false;
                        IsDownloaded = true;
                        StoreAndFireDownloadProgress(new SystemUpdateDownloadProgressEventArgs(totalRead, lengthLong, false, true));
                        return true;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error("[SystemUpdateService] Download failed", ex);
        }

        // A failed download whose info is still current raises an error event with zero counts. A
        // null download URL also ends up here.
        if (updateInfo == UpdateInfo)
        {
            IsDownloading = false;
            StoreAndFireDownloadProgress(new SystemUpdateDownloadProgressEventArgs(0, 0, true, false));
        }
        return false;
    }

    /// <summary>
    /// The stored copy lets a UI that subscribes late show the current progress without waiting for
    /// the next chunk.
    /// </summary>
    private void StoreAndFireDownloadProgress(SystemUpdateDownloadProgressEventArgs args)
    {
        CurrentDownloadProgress = args;
        DownloadProgress?.Invoke(this, args);
    }
}
