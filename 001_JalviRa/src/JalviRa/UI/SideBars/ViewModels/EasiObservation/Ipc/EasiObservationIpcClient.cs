/*
 * Opens an IPC peer named SidebarPeerName and registers notify handlers that pass the server's
 * health, account-switch and timeout messages to the view model. The constructor starts listening
 * once these handlers are in place. Each outgoing request connects to ServerPeerName through
 * GetServerProxyAsync and sends a routed request. Any failure is logged and returned as null.
 */
using System;
using DotNetCampus.Logging;
using dotnetCampus.Ipc.Context;
using dotnetCampus.Ipc.IpcRouteds.DirectRouteds;
using dotnetCampus.Ipc.Pipes;
using JalviRa.Apis.Services.EasiObservation;
using JalviRa.UI.SideBars.ViewModels.EasiObservation.Models;
using System.Threading.Tasks;

namespace JalviRa.UI.SideBars.ViewModels.EasiObservation.Ipc;

/// <summary>
/// 用于侧边栏主动向课堂观察服务端发送消息、接收课堂观察服务端向侧边栏发送的消息的 IPC 客户端。
/// </summary>
internal class EasiObservationIpcClient
{
    private readonly JsonIpcDirectRoutedProvider _client;
    private readonly EasiObservationViewModel _viewModel;

    public const string ServerPeerName = "EasiObservation_Server_IPC_V1";

    public const string SidebarPeerName = "EasiObservation_Sidebar_IPC_V1";

    public EasiObservationIpcClient(EasiObservationViewModel viewModel)
    {
        _viewModel = viewModel;
        // Every logger that the IPC library creates is an IpcLocalLogger, so IPC logs go to the
        // application log.
        var ipcProvider = new IpcProvider(SidebarPeerName, new IpcConfiguration
        {
            IpcLoggerProvider = ipcLoggerName => new IpcLocalLogger(ipcLoggerName)
        });
        _client = new JsonIpcDirectRoutedProvider(ipcProvider);
        // The handlers are registered before StartServer, so messages that arrive once the server
        // runs already have a handler. The message IDs must match the ones the server sends.
        _client.AddNotifyHandler<EnvironmentHealthInfo>(IpcMessageIds.UpdateHealthStatus, (info, _) =>
        {
            // 客户端收到服务端发来的数据，处理并更新 ViewModel
            _viewModel.UpdateCoursewareHealthy(info);
        });
        _client.AddNotifyHandler<EnAccountInfo>(IpcMessageIds.OnSwitchAccount, (accountInfo, _) => _viewModel.ShowSwitchAccountConfirmDialogByCondition(accountInfo.Uid));
        // The payload of the timeout message is ignored; only its arrival matters.
        _client.AddNotifyHandler<object>(IpcMessageIds.RecordingTimeoutToExit, (_, _) => _viewModel.ForceStop());
        _client.StartServer();
    }

    /// <summary>
    /// 向课堂观察服务端发送请求并获取返回值。
    /// </summary>
    /// <param name="routedPath">一个字符串，请求的路由。</param>
    /// <typeparam name="TResponse">请求返回值的类型。</typeparam>
    public async Task<TResponse?> GetServerResponseAsync<TResponse>(string routedPath)
        where TResponse : class
    {
        // Connection failures and request failures both return null, so a caller cannot tell them
        // apart from a null response.
        try
        {
            var clientProxy = await GetServerProxyAsync();
            Log.Info("[IPC] Get ClientProxy Succeed");
            return await clientProxy.GetResponseAsync<TResponse>(routedPath!);
        }
        catch (Exception e)
        {
            Log.Error("[IPC] 向课堂观察服务端发送请求出现异常", e);
            return null;
        }
    }

    /// <summary>
    /// 向课堂观察服务端发送请求并获取返回值。
    /// </summary>
    /// <param name="routedPath">一个字符串，请求的路由。</param>
    /// <param name="obj">请求携带的对象。</param>
    /// <typeparam name="TResponse">请求返回值的类型。</typeparam>
    public async Task<TResponse?> GetServerResponseAsync<TResponse>(string routedPath, object obj)
        where TResponse : class
    {
        try
        {
            var clientProxy = await GetServerProxyAsync();
            Log.Info("[IPC] Get ClientProxy Succeed");
            return await clientProxy.GetResponseAsync<TResponse>(routedPath, obj);
        }
        catch (Exception e)
        {
            Log.Error("[IPC] 向课堂观察服务端发送请求出现异常", e);
            return null;
        }
    }

    /// <summary>
    /// 获取用以向课堂观察服务端发送命令的客户端。
    /// </summary>
    private Task<JsonIpcDirectRoutedClientProxy> GetServerProxyAsync()
        => _client.GetAndConnectClientAsync(ServerPeerName);
}
