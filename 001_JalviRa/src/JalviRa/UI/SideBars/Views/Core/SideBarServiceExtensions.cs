/*
 * Helpers that let a control reach its window and the side bar service from Container.Current, and
 * run a callback with the side bar's new visibility while the control is loaded.
 */
using System;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Sytazo;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using JalviRa.Apis.Services.SideBarActions;

namespace JalviRa.UI.SideBars.Views.Core;

public static class SideBarServiceExtensions
{
    /// <summary>
    /// 获取所属窗口。
    /// </summary>
    /// <exception cref="InvalidOperationException"></exception>
    public static Window GetTopLevelWindow(this Control control)
    {
        // GetTopLevel returns null until the control is in a visual tree, which raises the first
        // exception; a top level that is not a Window raises the second.
        var topLevel = TopLevel.GetTopLevel(control);
        if (topLevel is null)
        {
            throw new InvalidOperationException(
                $"为了获取顶层窗口，请在 {nameof(Control)}.{nameof(Control.AttachedToVisualTree)} 事件之后再调用此方法。");
        }

        if (topLevel is not Window window)
        {
            throw new InvalidOperationException("仅桌面窗口型应用程序才允许调用此方法获取窗口。");
        }

        return window;
    }

    /// <summary>
    /// 获取侧边栏服务，这个对象可以用于交互式侧边栏的显示等。
    /// </summary>
    public static ISideBarService GetSideBarService(this Control control)
    {
        // The control argument is not used; the service always comes from the global container.
        return Container.Current.EnsureGet<ISideBarService>();
    }

    public static void WhenSideBarVisibleChanged(this Control control, Action<bool> action)
    {
        // In the designer nothing is subscribed, so previews never run the callback.
        if (Design.IsDesignMode)
        {
            return;
        }
        control.Loaded += SubscribeVisible;
        control.Unloaded += UnsubscribeVisible;

        void SubscribeVisible(object? sender, RoutedEventArgs e)
        {
            var sidebarService = Container.Current.EnsureGet<ISideBarService>();
            // Removing before adding keeps at most one subscription on a service instance if
            // Loaded fires again without Unloaded; removal matches because both delegates come
            // from the same local function and closure.
            sidebarService.IsSideBarVisibleChanged -= OnIsSideBarVisibleChanged;
            sidebarService.IsSideBarVisibleChanged += OnIsSideBarVisibleChanged;
        }

        void UnsubscribeVisible(object? sender, RoutedEventArgs e)
        {
            var sidebarService = Container.Current.EnsureGet<ISideBarService>();
            sidebarService.IsSideBarVisibleChanged -= OnIsSideBarVisibleChanged;
        }

        void OnIsSideBarVisibleChanged(object? o, ValueChangeEventArgs<bool> valueChangeEventArgs)
        {
            action.Invoke(valueChangeEventArgs.NewValue);
        }
    }
}
