/*
 * Holds string constants shared by mini-app IPC peers: the server peer name and two message ids.
 */
namespace JalviRa.UI.SideBars.ViewModels.Apps.Ipc;

/// <summary>
/// IPC 消息机制中的消息 ID 定义。
/// </summary>
internal static class MiniAppIpcMessageIds
{
    public const string SidebarServerPeerName = @"JalviRa.MiniApp_Server_IPC_V1";

    public const string ExecuteMiniApp = "ExecuteMiniApp";
    public const string QueryMiniApp = "QueryMiniApp";
}
