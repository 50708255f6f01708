/*
 * Options record passed when hiding a window, holding the animation duration.
 */
using System;

namespace JalviRa.Apis.Services.SideBarActions;

public record WindowHideOptions
{
    /// <summary>
    /// 动画显示的持续时间。默认为 300ms。
    /// </summary>
    public TimeSpan AnimationDuration { get; init; } = TimeSpan.FromMilliseconds(300);

    /// <summary>
    /// A single shared instance with the default 300 ms duration.
    /// </summary>
    public static WindowHideOptions Default { get; } = new WindowHideOptions();
}
