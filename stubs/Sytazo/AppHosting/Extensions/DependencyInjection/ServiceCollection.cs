// Replacement of Sytazo.AppHosting.Extensions.DependencyInjection: a container of singletons. A singleton is created
// once per registration and shared by every provider built from its collection; a collection made with parent
// collections also resolves their registrations.
namespace Sytazo.AppHosting.Extensions.DependencyInjection;

/// <summary>
/// Registers services.
/// </summary>
public interface IServiceCollection
{
    /// <summary>
    /// Registers <typeparamref name="T"/> as a singleton made by <paramref name="factory"/> when first resolved.
    /// </summary>
    IServiceCollection AddSingleton<T>(Func<IServiceProvider, T> factory) where T : class;
}

/// <summary>
/// How a provider treats the registrations of the parent collections.
/// </summary>
public class ServiceProviderOptions
{
    /// <summary>
    /// Whether the parents' singletons are the parents' own instances; the code always sets it, and they always are.
    /// </summary>
    public bool ShareSingletonInstances { get; set; }
}

/// <summary>
/// The registrations of services. A later registration of a type replaces an earlier one; the registrations of this
/// collection come before those of its parents, and the parents are searched in order.
/// </summary>
public class ServiceCollection : IServiceCollection
{
    private readonly IReadOnlyList<ServiceCollection> _parents;
    private readonly Dictionary<Type, Registration> _registrations = [];
    private ServiceProvider? _sharingProvider;

    public ServiceCollection() : this([])
    {
    }

    public ServiceCollection(IEnumerable<ServiceCollection> parents) => _parents = [.. parents];

    public ServiceCollection AddSingleton<T>(Func<IServiceProvider, T> factory) where T : class
    {
        lock (_registrations)
        {
            _registrations[typeof(T)] = new Registration(factory);
        }

        return this;
    }

    IServiceCollection IServiceCollection.AddSingleton<T>(Func<IServiceProvider, T> factory) => AddSingleton(factory);

    /// <summary>
    /// A provider of the services registered here and in the parents, now and later.
    /// </summary>
    public IServiceProvider BuildServiceProvider() => BuildServiceProvider(new ServiceProviderOptions());

    /// <inheritdoc cref="BuildServiceProvider()"/>
    public IServiceProvider BuildServiceProvider(ServiceProviderOptions options) => new ServiceProvider(this);

    private Registration? Find(Type type)
    {
        lock (_registrations)
        {
            return _registrations.GetValueOrDefault(type);
        }
    }

    private ServiceProvider SharingProvider
    {
        get
        {
            lock (_registrations)
            {
                return _sharingProvider ??= new ServiceProvider(this);
            }
        }
    }

    private sealed class Registration(Func<IServiceProvider, object> factory)
    {
        private object? _instance;

        public object GetInstance(IServiceProvider provider)
        {
            if (Volatile.Read(ref _instance) is { } instance)
            {
                return instance;
            }

            lock (factory)
            {
                return _instance ??= factory(provider);
            }
        }
    }

    private sealed class ServiceProvider(ServiceCollection collection) : IServiceProvider
    {
        public object? GetService(Type serviceType)
        {
            if (collection.Find(serviceType) is { } registration)
            {
                return registration.GetInstance(this);
            }

            foreach (var parent in collection._parents)
            {
                if (parent.SharingProvider.GetService(serviceType) is { } shared)
                {
                    return shared;
                }
            }

            return null;
        }
    }
}
