/*
 * Keeps a service collection and builds child providers from it. Each call makes a new collection
 * with the kept one as its parent, lets the caller add registrations, and then builds a provider
 * with ShareSingletonInstances set.
 */
using System;
using Sytazo.AppHosting.Extensions.DependencyInjection;

namespace JalviRa.Framework.Ioc;

/// <summary>
/// 用于管理容器
/// </summary>
public sealed class ContainerManager
{
    private readonly ServiceCollection _serviceCollection;

    public ContainerManager(ServiceCollection parentCollection)
    {
        _serviceCollection = parentCollection;
    }

    public IServiceProvider CreateChildContainer(
        Action<ServiceCollection> serviceCollection)
    {
        var childCollection = new ServiceCollection(
            [_serviceCollection]);
        serviceCollection(childCollection);
        return childCollection.BuildServiceProvider(new ServiceProviderOptions
        {
            ShareSingletonInstances = true
        });
    }
}
