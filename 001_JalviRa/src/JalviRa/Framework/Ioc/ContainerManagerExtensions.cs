/*
 * Registers a singleton ContainerManager whose factory captures the collection being extended, so
 * child containers are built from that same collection.
 */
using Sytazo.AppHosting.Extensions.DependencyInjection;

namespace JalviRa.Framework.Ioc;

public static class ContainerManagerExtensions
{
    /// <summary>
    /// 注入一个 <see cref="ContainerManager"/> 用于管理容器
    /// </summary>
    public static ServiceCollection AddContainerManager(
        this ServiceCollection serviceCollection)
    {
        return serviceCollection.AddSingleton(_ => new ContainerManager(serviceCollection));
    }
}
