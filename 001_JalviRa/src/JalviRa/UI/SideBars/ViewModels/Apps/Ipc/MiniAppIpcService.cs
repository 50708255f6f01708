/*
 * Hosts a JSON IPC server through which other processes can open or look up mini apps in this side
 * bar application. Initialize registers two routed handlers, ExecuteMiniApp and QueryMiniApp, then
 * starts the server. Each handler moves onto the Avalonia UI thread, reaches the MainViewModel
 * through the desktop lifetime's main window, and finds the mini app by ID in its mini app list.
 * The nested argument and response classes are the wire format, carrying matching Newtonsoft and
 * System.Text.Json names so either serializer produces the same camelCase fields.
 */
using System.Text.Json.Serialization;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Threading;
using dotnetCampus.Ipc.Context;
using dotnetCampus.Ipc.IpcRouteds.DirectRouteds;
using dotnetCampus.Ipc.Utils.Logging;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Apps.MiniApps;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Native;
using JalviRa.UI.SideBars.Views.Core;
using Newtonsoft.Json;

namespace JalviRa.UI.SideBars.ViewModels.Apps.Ipc;

internal class MiniAppIpcService : IMiniAppIpcService, IDisposable
{
    private readonly JsonIpcDirectRoutedProvider _server;

    public MiniAppIpcService()
    {
        // Nothing listens until Initialize calls StartServer; clients address the server by this
        // name.
        _server = new JsonIpcDirectRoutedProvider(
            "JalviRa.MiniApp_Server_IPC_V1",
            new IpcConfiguration
            {
                IpcLoggerProvider = name => new IpcLogger(name)
            }
        );
    }

    /// <summary>
    /// 启动服务端。
    /// <para>服务端此时会注册各种命令。随后，客户端可以发起各种命令，通过对应的服务器上的相应命令，以完成不同的任务。</para>
    /// </summary>
    public void Initialize()
    {
        // Keeps a second Initialize call from registering the handlers again once the server is
        // running.
        if (_server.IpcProvider.IsStarted)
        {
            return;
        }

        // 注册命令
        _server.AddRequestHandler<ExecuteMiniAppArgument, ExecuteMiniAppResponse>("ExecuteMiniApp",
            ExecuteMiniAppAsync);
        _server.AddRequestHandler<QueryMiniAppArgument, QueryMiniAppResponse>(
            "QueryMiniApp", QueryMiniAppAsync);

        // 启动服务端
        _server.StartServer();
    }

    public void Dispose()
    {
    }

    private static async Task<ExecuteMiniAppResponse> ExecuteMiniAppAsync(ExecuteMiniAppArgument arg,
        JsonIpcDirectRoutedContext context)
    {
        // The lookup touches windows and view models, so the whole body runs on the UI thread, and
        // the IPC caller gets its response only when this lambda completes.
        return await Dispatcher.UIThread.InvokeAsync(async () =>
        {
            var mainWindow = GetMainWindow();
            if (mainWindow == null)
            {
                Log.Error("[MiniAppIpcServer] Main window not found. Cannot execute mini app.");
                return new ExecuteMiniAppResponse
                {
                    Status = MiniAppResponseStatus.Error
                };
            }

            // Find screen form ScreenId
            var screen = mainWindow.Screens.All.FirstOrDefault(x => new ScreenEx(x).Id == arg.ScreenId);
            // Screens are matched by the Id of ScreenEx; an unknown ID is answered with Error, the
            // same status as a missing main window, and nothing is opened.
            if (screen == null)
            {
                Log.Info(
                    $"[MiniAppIpcServer] Screen with ID '{arg.ScreenId}' not found. Using current screen."
                );
                return new ExecuteMiniAppResponse
                {
                    Status = MiniAppResponseStatus.Error
                };
            }

            // Find MiniApp in MainViewModel
            var mainViewModel = GetMainViewModel(mainWindow);
            // A missing MainViewModel also ends up here through the null-conditional, so it is
            // reported as MiniAppNotFound rather than Error.
            var miniAppInfo = mainViewModel?.MiniApps.AllMiniAppInfos.FirstOrDefault(x => x.Id == arg.MiniAppId);
            if (miniAppInfo == null)
            {
                Log.Info($"[MiniAppIpcServer] Mini app with ID '{arg.MiniAppId}' not found.");
                return new ExecuteMiniAppResponse
                {
                    Status = MiniAppResponseStatus.MiniAppNotFound
                };
            }

            // Execute MiniApp
            if (miniAppInfo.NeedHideMainWindowWhenClick)
            {
                var sideBarService = mainWindow.GetSideBarService();
                // ExcludeWindowFromScreenshot is nullable, and only an explicit true shortens the
                // hide animation to 50 ms; false or null use the default options. The hide is
                // awaited so the side bar is gone before the app opens.
                var hideOptions = miniAppInfo.ExcludeWindowFromScreenshot == true
                    ? new WindowHideOptions()
                    {
                        AnimationDuration = TimeSpan.FromMilliseconds(50)
                    }
                    : WindowHideOptions.Default;
                await sideBarService.HideAsync(hideOptions);
            }

            // OpenCommand is started but not awaited, so Success means the open began on the
            // requested screen with the side bar's current alignment, not that the app finished
            // opening.
            _ = miniAppInfo.OpenCommand.ExecuteAsync(
                new MiniAppInfoOpeningContext()
                {
                    Alignment = mainWindow.GetSideBarService().CurrentAlignment,
                    Screen = screen,
                });

            return new ExecuteMiniAppResponse
            {
                Status = MiniAppResponseStatus.Success
            };
        });
    }

    private static async Task<QueryMiniAppResponse> QueryMiniAppAsync(QueryMiniAppArgument arg)
    {
        return await Dispatcher.UIThread.InvokeAsync(async () =>
        {
            var mainViewModel = GetMainViewModel(GetMainWindow());
            if (mainViewModel == null)
            {
                Log.Error("[MiniAppIpcServer] MainViewModel not found. Cannot query mini app.");
                return new QueryMiniAppResponse
                {
                    Exists = false
                };
            }

            // Find MiniApp in MainViewModel
            var miniAppInfo = mainViewModel.MiniApps.AllMiniAppInfos
                .FirstOrDefault(x => x.Id == arg.MiniAppId);
            // For this one ID a miss may only mean the activation status is stale, so it is
            // refreshed and the lookup repeated once; any other unknown ID returns Exists = false
            // at once.
            if (miniAppInfo is null && arg.MiniAppId == "com.sytazo.velsatec.easiscreenperceptionminiapp")
            {
                Log.Info($"[MiniAppIpcServer] Trying to update status for MiniAppId '{arg.MiniAppId}'.");
                await mainViewModel.MiniApps.UpdateScreenPerceptionActivationStatusAsync();
                miniAppInfo = mainViewModel.MiniApps.AllMiniAppInfos
                    .FirstOrDefault(x => x.Id == arg.MiniAppId);
            }

            if (miniAppInfo == null)
            {
                Log.Info($"[MiniAppIpcServer] Mini app with ID '{arg.MiniAppId}' not found.");
                return new QueryMiniAppResponse
                {
                    Exists = false
                };
            }

            return new QueryMiniAppResponse
            {
                Exists = true
            };
        });
    }

    private static MainViewModel? GetMainViewModel(MainWindow? mainWindow)
    {
        return mainWindow?.DataContext as MainViewModel;
    }

    private static MainWindow? GetMainWindow()
    {
        // Yields null when there is no application, the lifetime is not a classic desktop one, or
        // the main window is not a MainWindow.
        return (Avalonia.Application.Current?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)
            ?.MainWindow as MainWindow;
    }

    /// <summary>
    /// Both attribute sets give the same names, so a request reads as {"miniAppId":…,"screenId":…}
    /// whichever serializer handles it.
    /// </summary>
    public class ExecuteMiniAppArgument
    {
        /// <summary>
        /// 小程序ID
        /// </summary>
        [JsonProperty("miniAppId")]
        [JsonPropertyName("miniAppId")]
        public string MiniAppId { get; set; } = null!;

        /// <summary>
        /// 屏幕ID<br />
        /// 启动小程序需要指定屏幕 ID。
        /// </summary>
        [JsonProperty("screenId")]
        [JsonPropertyName("screenId")]
        public string ScreenId { get; set; } = null!;
    }

    /// <summary>
    /// Status is required, so every construction must set it; the handlers set Success, Error or
    /// MiniAppNotFound.
    /// </summary>
    public class ExecuteMiniAppResponse
    {
        /// <summary>
        /// 启动小程序的响应结果
        /// </summary>
        [JsonProperty("status")]
        [JsonPropertyName("status")]
        public required MiniAppResponseStatus Status { get; set; }
    }

    public class QueryMiniAppArgument
    {
        /// <summary>
        /// 小程序ID
        /// </summary>
        [JsonProperty("miniAppId")]
        [JsonPropertyName("miniAppId")]
        public string MiniAppId { get; set; } = null!;
    }

    public class QueryMiniAppResponse
    {
        /// <summary>
        /// 小程序是否存在
        /// </summary>
        [JsonProperty("exists")]
        [JsonPropertyName("exists")]
        public bool Exists { get; set; }
    }

    /// <summary>
    /// None is 0, the value of an unset status, and Error is -1; the handlers in this class never
    /// return None.
    /// </summary>
    public enum MiniAppResponseStatus
    {
        None = 0,
        Success = 1,
        MiniAppNotFound = 2,

        Error = -1
    }
}
