namespace JalviRa.UI.SideBars.ViewModels.EasiObservation.Ipc;

/// <summary>
/// These IDs are route strings shared with the observation service; renaming one breaks that route
/// on both sides.
/// </summary>
internal class IpcMessageIds
{
    /// <summary>
    /// 请求环境检查的 IPC 消息 ID。
    /// </summary>
    public const string CheckEnvironmentAvailability = "CheckEnvironmentAvailability";
    
    /// <summary>
    /// 请求开始录制的 IPC 消息 ID。
    /// </summary>
    public const string StartRecord = "StartRecord";
    
    /// <summary>
    /// 请求停止录制的 IPC 消息 ID。
    /// </summary>
    public const string StopRecord = "StopRecord";
    
    /// <summary>
    /// 服务端向侧边栏发送课件健康状态时使用的 IPC 消息 ID。
    /// </summary>
    public const string UpdateHealthStatus = "UpdateHealthStatus";
    
    /// <summary>
    /// 服务端向侧边栏发送人声音量显示状态时的 IPC 消息 ID。
    /// </summary>
    public const string UpdateSpeechInfo = "UpdateSpeechInfo";
    
    /// <summary>
    /// 切换资源中心账户时调用的 IPC 消息 ID。
    /// </summary>
    public const string OnSwitchAccount = "OnSwitchAccount";
    
    /// <summary>
    /// 服務端告知侧边栏需要强行退出录制时使用的 IPC 消息 ID。
    /// </summary>
    public const string RecordingTimeoutToExit = "RecordingTimeoutToExit";

    /// <summary>
    /// 获取灾难恢复存储信息的 IPC 消息 ID。
    /// </summary>
    public const string  GetDisasterRecoverySaveInfo = "GetDisasterRecoverySaveInfo";
    
    /// <summary>
    /// 向课堂观察服务端检查录制状态
    /// </summary>
    public const string  CheckEntryStatus = "CheckEntryStatus";
}
