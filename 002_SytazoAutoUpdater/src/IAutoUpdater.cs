using System;
using System.Collections.Concurrent;
using System.Net.ServerSentEvents;
using System.Text.Json;
using System.Threading.Tasks;
using Sytazo.AutoUpdater.Log;
using Sytazo.AutoUpdater.Models;
using Sytazo.AutoUpdater.Udi;
using Sytazo.Udi;

namespace Sytazo.AutoUpdater;

/// <summary>
/// 自动升级
/// </summary>
public interface IAutoUpdater
{
    /// <summary>
    /// Each report pairs a Progress value with a State saying whether the work is still running,
    /// finished or failed.
    /// </summary>
    event EventHandler<ProgressData> ProgressChanged;
    
    /// <summary>
    /// 检查是否有更新可用
    /// </summary>
    /// <param name="appName">应用名字</param>
    /// <param name="appKey">应用标志符</param>
    /// <param name="timeout">超时时间</param>
    Task<CheckUpdateResult> CheckHasUpdateAsync(string appName, string appKey, TimeSpan? timeout = null);
    
    /// <summary>
    /// 下载应用
    /// </summary>
    /// <param name="appName">应用名字</param>
    /// <param name="appKey">应用标志符</param>
    /// <param name="timeout">超时时间</param>
    Task<DownloadResult> DownloadAsync(string appName, string appKey, TimeSpan? timeout = null);

    /// <summary>
    /// Installs the app; the result carries the same fields as DownloadResult, because
    /// InstallResult adds none.
    /// </summary>
    Task<InstallResult> InstallAsync(string appName, string appKey, TimeSpan? timeout = null);
}
