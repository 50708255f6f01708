using System;

namespace JalviRa.UI.SideBars.ViewModels.Apps.Ipc;

/// <summary>
/// 小程序 IPC 客户端与服务进程通讯用的 IPC 服务
/// </summary>
public interface IMiniAppIpcService : IDisposable
{
    /// <summary>
    /// Called before the service is used; the service is released with Dispose.
    /// </summary>
    void Initialize();
}
