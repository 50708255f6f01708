/*
 * Keeps the main-window lifecycle configuration in one static field between app setup and window
 * creation. UseMainWindow builds and stores a DesktopWindowBuilder. The internal hooks then run
 * its initialized actions and its shown actions, in that order. The shown hook clears the field,
 * so each configuration is applied once.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;

namespace JalviRa.Framework.Hosting;

/// <summary>
/// 应用程序的窗口初始化器
/// </summary>
public static class ApplicationWindowInitializer
{
    /// <summary>
    /// 配置应用程序的主窗口信息
    /// </summary>
    /// <typeparam name="TMainWindow">提供的应用程序的主窗口类型</typeparam>
    /// <param name="builder">应用程序的构建器</param>
    /// <param name="configure">生成委托</param>
    /// <returns>同一个应用程序的构建器，允许链式配置</returns>
    public static AppBuilder UseMainWindow<TMainWindow>(
        this AppBuilder builder,
        Action<DesktopWindowBuilder> configure
    )
        where TMainWindow : Window, new()
    {
        // The configure delegate runs immediately, so every lifecycle action is registered before
        // the builder is stored.
        var windowBuilder = new DesktopWindowBuilder();
        configure(windowBuilder);

        // This overwrites any earlier configuration, so only the latest UseMainWindow call takes
        // effect.
        _builderDuringWindowLifeTime = windowBuilder;
        return builder;
    }

    /// <inheritdoc cref="DesktopWindowBuilder.InternalUseAfterInitialized"/>
    public static TMainWindow InternalUseAfterInitialized<TApplicationLifetime, TMainWindow>(
        TApplicationLifetime lifetime,
        TMainWindow mainWindow
    )
        where TApplicationLifetime : IApplicationLifetime
        where TMainWindow : Window, new()
    {
        // This does nothing when no builder is stored. Otherwise lifetime must be a classic
        // desktop lifetime, or the cast throws.
        _builderDuringWindowLifeTime?.InternalUseAfterInitialized(
            (IClassicDesktopStyleApplicationLifetime)lifetime,
            mainWindow
        );
        return mainWindow;
    }

    /// <inheritdoc cref="DesktopWindowBuilder.InternalUseAfterShown"/>
    public static TMainWindow InternalUseAfterShown<TMainWindow>(TMainWindow mainWindow)
        where TMainWindow : Window, new()
    {
        try
        {
            // The lifetime is read from Application.Current, so the application and its lifetime
            // must already exist.
            _builderDuringWindowLifeTime?.InternalUseAfterShown(
                (IClassicDesktopStyleApplicationLifetime)Application.Current!.ApplicationLifetime!,
                mainWindow
            );
        }
        finally
        {
            // 无论如何都要确保清除
            _builderDuringWindowLifeTime = null;
        }
        return mainWindow;
    }

    /// <summary>
    /// It is null before UseMainWindow and after InternalUseAfterShown.
    /// </summary>
    private static DesktopWindowBuilder? _builderDuringWindowLifeTime;
}
