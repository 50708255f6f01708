// Replacement of Sytazo.AppHosting.Extensions.DependencyInjection: resolving services, the program's container and the
// AppBuilder step that builds it.
using Avalonia;

namespace Sytazo.AppHosting.Extensions.DependencyInjection;

public static class ServiceExtensions
{
    /// <summary>
    /// The registered <typeparamref name="T"/>; throws when it is not registered.
    /// </summary>
    public static T EnsureGet<T>(this IServiceProvider provider)
        => provider.GetService(typeof(T)) is T service
            ? service
            : throw new InvalidOperationException($"The service {typeof(T).FullName} is not registered.");

    /// <summary>
    /// The registered <typeparamref name="T"/>, or null when it is not registered.
    /// </summary>
    public static T? Get<T>(this IServiceProvider provider) => provider.GetService(typeof(T)) is T service ? service : default;
}

/// <summary>
/// The program's container.
/// </summary>
public static class Container
{
    private static IServiceProvider? _current;

    /// <summary>
    /// The provider that <see cref="ContainerExtensions.UseContainer"/> built; throws before that.
    /// </summary>
    public static IServiceProvider Current
    {
        get => _current ?? throw new InvalidOperationException("Call UseContainer before using Container.Current.");
        internal set => _current = value;
    }
}

public static class ContainerExtensions
{
    /// <summary>
    /// Registers the program's services at once: <paramref name="configure"/> fills a new collection, and a provider
    /// built from it becomes <see cref="Container.Current"/>.
    /// </summary>
    public static AppBuilder UseContainer(this AppBuilder builder, Action<ServiceCollection> configure)
    {
        var collection = new ServiceCollection();
        configure(collection);
        Container.Current = collection.BuildServiceProvider();
        return builder;
    }
}
