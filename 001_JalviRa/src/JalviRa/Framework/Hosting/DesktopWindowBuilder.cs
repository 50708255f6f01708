/*
 * Splits main-window setup into two independent action lists: one for after the window is
 * initialized and one for after it is shown. Callers fill them through WhenInitialized and
 * WhenShown. The internal methods later replay the matching list against the lifetime and window.
 */
using System;
using System.ComponentModel;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;

namespace JalviRa.Framework.Hosting;

/// <summary>
/// 桌面窗口的构建器
/// </summary>
public class DesktopWindowBuilder
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void InternalUseAfterInitialized(
        IClassicDesktopStyleApplicationLifetime lifetime,
        Window window
    ) => _initializedLifeTimeBuilder.InternalUse(lifetime, window);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void InternalUseAfterShown(
        IClassicDesktopStyleApplicationLifetime lifetime,
        Window window
    ) => _shownLifeTimeBuilder.InternalUse(lifetime, window);

    /// <summary>
    /// 当主窗口被初始化后执行的操作
    /// </summary>
    /// <param name="action">希望执行的操作</param>
    /// <returns>同一个构建器，允许链式配置</returns>
    public DesktopWindowBuilder WhenInitialized(
        Action<DesktopWindowLifeTimeBuilder> action
    )
    {
        // The action runs now against the shared list, so repeated WhenInitialized calls append to
        // it rather than replace it.
        action(_initializedLifeTimeBuilder);
        return this;
    }

    /// <summary>
    /// 当主窗口被显示后执行的操作
    /// </summary>
    /// <param name="action">希望执行的操作</param>
    /// <returns>同一个构建器，允许链式配置</returns>
    public DesktopWindowBuilder WhenShown(
        Action<DesktopWindowLifeTimeBuilder> action
    )
    {
        action(_shownLifeTimeBuilder);
        return this;
    }

    /// <summary>
    /// Both lists are created once per builder and never replaced, so registrations from every call
    /// accumulate.
    /// </summary>
    private readonly DesktopWindowLifeTimeBuilder _initializedLifeTimeBuilder = new();
    private readonly DesktopWindowLifeTimeBuilder _shownLifeTimeBuilder = new();
}
