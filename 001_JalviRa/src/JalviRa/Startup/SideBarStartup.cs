/*
 * Adds a window step that builds a child container from the global ContainerManager with this
 * window's services, then makes that container's MainViewModel the window's DataContext.
 */
using Sytazo.AppHosting.Extensions.DependencyInjection;
using JalviRa.Framework.Hosting;
using JalviRa.Framework.Ioc;
using JalviRa.UI.SideBars.ViewModels;
using JalviRa.UI.SideBars.Views;

namespace JalviRa.Startup;

/// <summary>
/// 侧边栏的相关启动代码
/// </summary>
public static class SideBarStartup
{
    /// <summary>
    /// 启动窗口作用域容器
    /// </summary>
    /// <param name="builder"></param>
    /// <returns></returns>
    public static DesktopWindowLifeTimeBuilder UseWindowScopedContainer(this DesktopWindowLifeTimeBuilder builder)
    {
        builder.WithWindow(w =>
        {
            // The child container is set up by AddWindowServices for this window w, so its
            // TopLevel registration is the window itself.
            var container = Sytazo.AppHosting.Extensions.DependencyInjection.Container.Current.EnsureGet<ContainerManager>()
                .CreateChildContainer(s =>
                {
                    s.AddWindowServices(w);
                });

            // 设置 DataContext 的操作只能在这里做，不能放在窗口的构造函数里面。因为窗口的构造函数中放不了 s 范围的服务。
            w.DataContext = container.Get<MainViewModel>();
        });
        return builder;
    }
}
