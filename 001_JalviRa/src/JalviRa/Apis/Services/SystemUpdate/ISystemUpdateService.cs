using System;
using System.Threading.Tasks;

namespace JalviRa.Apis.Services.SystemUpdate;

/// <summary>
/// 系统升级：检查有无新版本，下载升级包。
/// </summary>
public interface ISystemUpdateService
{
    /// <summary>
    /// 最近一次检查到的更新；没有更新时为 null。
    /// </summary>
    UpdateInfo? UpdateInfo { get; }

    /// <summary>
    /// 是否正在下载。
    /// </summary>
    bool IsDownloading { get; }

    /// <summary>
    /// 升级包是否已下载。
    /// </summary>
    bool IsDownloaded { get; }

    /// <summary>
    /// 当前的下载进度。
    /// </summary>
    SystemUpdateDownloadProgressEventArgs? CurrentDownloadProgress { get; }

    /// <summary>
    /// 下载的升级包的路径。
    /// </summary>
    string? DownloadFilePath { get; }

    /// <summary>
    /// 下载进度。
    /// </summary>
    event EventHandler<SystemUpdateDownloadProgressEventArgs>? DownloadProgress;

    /// <summary>
    /// 检查更新。
    /// </summary>
    Task<UpdateInfo?> CheckUpdate();

    /// <summary>
    /// 下载 <see cref="UpdateInfo"/> 的升级包；成功时返回 true。
    /// </summary>
    Task<bool> Download();
}
