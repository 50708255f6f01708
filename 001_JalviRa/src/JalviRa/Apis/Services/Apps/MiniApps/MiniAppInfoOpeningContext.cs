using Avalonia.Platform;

namespace JalviRa.Apis.Services.Apps.MiniApps;

/// <inheritdoc cref="MiniAppInfoOpeningContext.Screen" />
public readonly record struct MiniAppInfoOpeningContext
{
    /// <summary>
    /// 获取 ESS 相对于屏幕位置的一侧。
    /// </summary>
    public SideBarActions.SideBarAlignment Alignment { get; init; }

    /// <summary>
    /// 获取新窗口将要打开的屏幕。
    /// </summary>
    public required Screen Screen { get; init; }
}
