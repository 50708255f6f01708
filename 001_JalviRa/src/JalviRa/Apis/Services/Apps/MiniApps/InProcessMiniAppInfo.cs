namespace JalviRa.Apis.Services.Apps.MiniApps;

/// <summary>
/// 进程内小工具应用的相关信息
/// </summary>
public record InProcessMiniAppInfo : MiniAppInfo
{
    /// <summary>
    /// 图标键
    /// </summary>
    public required string IconKey { get; init; }

    /// <summary>
    /// 执行方法
    /// </summary>
    public required Func<MiniAppInfoOpeningContext, Task> Execute { get; init; }

    public override Task OpenAsync(MiniAppInfoOpeningContext context)
    {
        // Returns the delegate's task as is, so its completion and exceptions pass to the caller.
        return Execute(context);
    }
}
