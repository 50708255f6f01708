/*
 * Listens on a named pipe for JSON notifications that show or hide the sidebar windows. Two routes
 * carry the same message: one already typed, and one as a JSON string that is deserialized here.
 * Both feed HandleSideBarIpcMessage, which drops null or stale messages and dispatches on
 * MessageId. A hide starts a 60-second one-shot timer that shows the sidebar again unless a later
 * show stops it first. Window calls are posted to the Avalonia UI thread because the timer and IPC
 * callbacks may run on other threads. Construct, call StartServer, and Dispose to release the
 * timer and pipe.
 */
using System;
using System.Timers;
using Avalonia.Threading;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using DotNetCampus.Logging;
using dotnetCampus.Ipc.IpcRouteds.DirectRouteds;
using dotnetCampus.Ipc.Pipes;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Utils;
using Newtonsoft.Json;

namespace JalviRa.Apis.Services.EasiScreenPerception;

public class ScreenPerceptionIpcServer : IDisposable
{
    public ScreenPerceptionIpcServer()
    {
        _ipcDirectRoutedProvider = CreateJsonIpcDirectRoutedProvider(SidebarCommunicationPipeName);
        _ipcDirectRoutedProvider.AddNotifyHandler<SidebarIpcMessage>(EasiScreenPerceptionRoutedPath, OnNotifyHandle);
        _ipcDirectRoutedProvider.AddNotifyHandler<string>(EasiScreenPerceptionStringMessageRoutedPath, OnStringNotifyHandle);
        // With AutoReset false, each Start gives at most one Elapsed.
        _timer.AutoReset = false;
        _timer.Elapsed += TimerOnElapsed;
    }

    public void StartServer()
    {
        _ipcDirectRoutedProvider.StartServer();
    }

    private void OnNotifyHandle(SidebarIpcMessage ipcMessage)
    {
        Log.Info($"[ScreenPerceptionIpc] 接收到屏幕感知的请求 {JsonConvert.SerializeObject(ipcMessage)}");
        HandleSideBarIpcMessage(ipcMessage);
    }

    private void OnStringNotifyHandle(string content)
    {
        Log.Info($"[ScreenPerceptionIpc] 接收到字符串消息的请求 {content}");
        try
        {
            // Malformed JSON throws and is logged below; the literal "null" yields a null message,
            // which the validity check drops.
            var message = JsonConvert.DeserializeObject<SidebarIpcMessage>(content);
            HandleSideBarIpcMessage(message);
        }
        catch (Exception ex)
        {
            Log.Error("[ScreenPerceptionIpc] OnStringNotifyHandle failed", ex);
        }
    }

    private void HandleSideBarIpcMessage(SidebarIpcMessage? ipcMessage)
    {
        if (!IsValidMessage(ipcMessage))
        {
            return;
        }

        // Unknown or null MessageId values fall through and are ignored.
        switch (ipcMessage.MessageId)
        {
            case ShowSidebarMessageId:
                OnShowSidebar();
                break;
            case HiddenSidebarMessageId:
                OnHiddenSidebar();
                break;
        }
    }

    private void OnShowSidebar()
    {
        // Stopping first cancels a pending auto-show, so a hide followed by a show within 60
        // seconds does not trigger a second show.
        _timer.Stop();
        ShowOrHideSidebar(isShow: true);
    }

    private void OnHiddenSidebar()
    {
        ShowOrHideSidebar(isShow: false);
        // Started after hiding, so the sidebar cannot stay hidden for more than about 60 seconds
        // without a new hide message.
        _timer.Start();
    }

    private void TimerOnElapsed(object? sender, ElapsedEventArgs e)
    {
        Log.Info("[ScreenPerceptionIpc] 到达隐藏侧边栏的超时时间，将显示侧边栏");
        _timer.Stop();
        ShowOrHideSidebar(isShow: true);
    }

    private void ShowOrHideSidebar(bool isShow)
    {
        // 这个只允许在UI线程执行
        Dispatcher.UIThread.InvokeAsync(() =>
        {
            var windowManager = Container.Current.EnsureGet<IWindowManager>();
            if (isShow)
            {
                windowManager.ShowSideBarWindows();
            }
            else
            {
                windowManager.HideSideBarWindows();
            }
        });
    }

    private JsonIpcDirectRoutedProvider CreateJsonIpcDirectRoutedProvider(string pipeName)
    {
        var ipcConfiguration = new dotnetCampus.Ipc.Context.IpcConfiguration();
        var ipcProvider = new IpcProvider(pipeName, ipcConfiguration);
        var directRoutedProvider = new JsonIpcDirectRoutedProvider(ipcProvider);
        return directRoutedProvider;
    }

    private bool IsValidMessage(SidebarIpcMessage? ipcMessage)
    {
        if (ipcMessage is null)
            return false;
        // 5秒
        var fiveSeconds = 5 * 1000;
        var currentTimestamp = DateTimeHelper.GetTimestamp(DateTime.UtcNow);
        // Uses the timestamp unit of DateTimeHelper.GetTimestamp, with the window taken as 5000.
        // Example: at now = 100000, a message stamped 94000 gives 99000 < 100000 and is dropped,
        // while 96000 gives 101000 and is kept. Future timestamps always pass.
        if (ipcMessage.Timestamp + fiveSeconds < currentTimestamp)
        {
            // 消息的时间戳早于当前时间5秒，丢弃
            return false;
        }

        return true;
    }

    public void Dispose()
    {
        _timer.Dispose();
        // Disposes the underlying IpcProvider, which the routed provider wraps.
        _ipcDirectRoutedProvider.IpcProvider.Dispose();
    }

    private readonly JsonIpcDirectRoutedProvider _ipcDirectRoutedProvider;

    private const string ShowSidebarMessageId = "ShowSidebar";

    private const string HiddenSidebarMessageId = "HiddenSidebar";

    private const string EasiScreenPerceptionRoutedPath = "EasiScreenPerceptionMessage";

    private const string EasiScreenPerceptionStringMessageRoutedPath = "EasiScreenPerceptionStringMessage";

    private const string SidebarCommunicationPipeName = "Sidebar_ScreenPerception_IPC_Pipe";

    /// <summary>
    /// The 60-second auto-show delay after a hide.
    /// </summary>
    private readonly System.Timers.Timer _timer = new System.Timers.Timer(TimeSpan.FromSeconds(60));

    /// <summary>
    /// Field names are lowercase in JSON, so senders must use "messageId" and "timestamp".
    /// </summary>
    private class SidebarIpcMessage
    {
        [JsonProperty("messageId")]
        public string? MessageId { get; set; }

        [JsonProperty("timestamp")]
        public long Timestamp { get; set; }
    }
}
