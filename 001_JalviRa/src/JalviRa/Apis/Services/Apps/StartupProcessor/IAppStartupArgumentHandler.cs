/*
 * Each method asynchronously returns an AppArgumentResult built from a different input: the
 * sidebar alignment, an Avalonia Screen, both of these, or none.
 */
using System.Threading.Tasks;
using Avalonia.Platform;
using JalviRa.Apis.Services.SideBarActions;

namespace JalviRa.Apis.Services.Apps.StartupProcessor;

/// <summary>
/// 用于获取对显示器敏感的启动参数
/// </summary>
internal interface IAppStartupArgumentHandler
{
    Task<AppArgumentResult> TryGetAlignmentArgumentAsync(SideBarAlignment alignment);

    Task<AppArgumentResult> TryGetAppMonitorArgumentAsync(Screen screen);

    /// <summary>
    /// Unlike the two methods above it, this one takes both the alignment and the screen.
    /// </summary>
    Task<AppArgumentResult> TryGetAppAuthArgumentAsync(SideBarAlignment alignment, Screen screen);

    Task<AppArgumentResult> TryGetAppSpecialArgumentAsync();
}
