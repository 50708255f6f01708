/*
 * Describes a mini app backed by a local executable. Opening resolves the startup processor from
 * the container, reports the open, and passes the whole record and context to the processor to get
 * the launch argument. If that lookup fails, it logs a warning and returns without launching
 * anything.
 */
using Sytazo.AppHosting.Extensions.DependencyInjection;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Apps.StartupProcessor;
using JalviRa.Utils.IO;

namespace JalviRa.Apis.Services.Apps.MiniApps;

/// <summary>
/// 本地可执行文件的小工具应用的相关信息
/// </summary>
public record LocalExecutableMiniAppInfo : MiniAppInfo
{
    /// <summary>
    /// 可执行文件路径
    /// </summary>
    public required string ExecutablePath { get; init; }

    /// <summary>
    /// 执行的参数
    /// </summary>
    public string? Arguments { get; init; }

    /// <summary>
    /// 图标路径
    /// </summary>
    public string? IconPath { get; init; }

    /// <summary>
    /// 设置的快捷键
    /// </summary>
    public string? ShortcutKey { get; init; }

    /// <summary>
    /// 带参数对齐
    /// </summary>
    public bool ArgumentWithAlignment { get; init; }

    /// <summary>
    /// 打开前检查更新
    /// </summary>
    public bool CheckForUpdates { get; init; } = true;

    public override async Task OpenAsync(MiniAppInfoOpeningContext context)
    {
        var processor = Container.Current.EnsureGet<IAppStartupProcessor>();
        // The open is reported before the argument lookup, so it is recorded even when launching
        // fails.
        processor.ReportToolOpenEvent(Id);

        var argumentResult = await processor.TryGetAppStartupArgumentAsync(this, context);
        if (!argumentResult.Success)
        {
            Log.Warn($@"获取应用启动参数失败，无法执行小工具：{argumentResult.Message}");
            return;
        }

        // The process starts with the argument built by the processor, not with the `Arguments`
        // property directly.
        await ShellExecutor.StartProcessBackgroundAsync(ExecutablePath, argumentResult.Argument);
    }
}
