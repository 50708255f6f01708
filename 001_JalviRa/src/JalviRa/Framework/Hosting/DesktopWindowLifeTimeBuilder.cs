/*
 * Collects window configuration delegates and later runs them in the order they were registered,
 * against a desktop lifetime and a window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;

namespace JalviRa.Framework.Hosting;

/// <summary>
/// 窗体生命周期构建器
/// </summary>
public class DesktopWindowLifeTimeBuilder
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void InternalUse(
        IClassicDesktopStyleApplicationLifetime lifetime,
        Window window
    )
    {
        // If one delegate throws, the rest are skipped and the exception propagates to the caller.
        foreach (var builder in _builders)
        {
            builder(lifetime, window);
        }
    }

    /// <summary>
    /// 应用配置委托
    /// </summary>
    /// <param name="action">对窗口进行配置的委托</param>
    /// <returns>同一个构建器，允许链式配置</returns>
    public DesktopWindowLifeTimeBuilder WithWindow(Action<Window> action)
    {
        // The window-only action is wrapped and its lifetime argument discarded, so both kinds of
        // delegate share one list and one call shape.
        _builders.Add((_, w) => action(w));
        return this;
    }

    /// <summary>
    /// 应用配置委托
    /// </summary>
    /// <param name="action">对应用程序生命周期和窗口进行配置的委托</param>
    /// <returns>同一个构建器，允许链式配置</returns>
    public DesktopWindowLifeTimeBuilder WithDesktopWindow(
        Action<IClassicDesktopStyleApplicationLifetime, Window> action
    )
    {
        _builders.Add(action);
        return this;
    }

    private readonly List<Action<IClassicDesktopStyleApplicationLifetime, Window>> _builders = [];
}
