using System;
using System.Collections.Generic;
using System.ComponentModel;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Data;
using Avalonia.Data.Core;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Styling;

// The runtime support that the compiled XAML in CompiledAvaloniaXaml/ calls. It sits in the global namespace: the XAML
// compiler writes its own CompiledAvaloniaXaml.XamlIlContext, XamlIlHelpers and XamlDynamicSetters into this assembly
// for GurnetUiTheme.xaml, and inside namespace CompiledAvaloniaXaml the names bind to these.

/// <summary>
/// Holds the service context in which the compiled XAML builds its objects.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static class XamlIlContext
{
    /// <summary>
    /// Service context of one compiled XAML build: the root and intermediate root, the stack of parents being
    /// built (read by StaticResource, DynamicResource and deferred content), the target of a markup extension,
    /// the name scope and the base URI. Services it has not got come from the static providers, then from the
    /// parent service provider.
    /// </summary>
    /// <typeparam name="TTarget">The type of the root the build starts from.</typeparam>
    public class Context<TTarget> : IServiceProvider, ITypeDescriptorContext, IRootObjectProvider, IProvideValueTarget,
        IUriContext, IAvaloniaXamlIlEagerParentStackProvider
    {
        private readonly IServiceProvider? _parentServiceProvider;
        private readonly object[] _staticProviders;
        private readonly List<object> _parents = new();

        public Context(IServiceProvider? parentServiceProvider, object[] staticProviders, string baseUri)
        {
            _parentServiceProvider = parentServiceProvider;
            _staticProviders = staticProviders;
            BaseUri = new Uri(baseUri);
            // A template or deferred resource is built in the name scope and under the root of the provider that
            // builds it; a root build sets RootObject itself and gets a fresh name scope from its root provider.
            var rootProvider = parentServiceProvider?.GetService(typeof(IRootObjectProvider)) as IRootObjectProvider;
            RootObject = rootProvider?.RootObject!;
            IntermediateRoot = rootProvider?.IntermediateRootObject;
            AvaloniaNameScope = parentServiceProvider?.GetService(typeof(INameScope)) as INameScope ?? new NameScope();
        }

        public object RootObject { get; set; }

        public object? IntermediateRoot { get; set; }

        public object? ProvideTargetObject { get; set; }

        public object? ProvideTargetProperty { get; set; }

        public INameScope AvaloniaNameScope { get; }

        public Uri BaseUri { get; set; }

        public void PushParent(object parent) => _parents.Add(parent);

        public void PopParent() => _parents.RemoveAt(_parents.Count - 1);

        object IRootObjectProvider.IntermediateRootObject => IntermediateRoot ?? RootObject;

        object IProvideValueTarget.TargetObject => ProvideTargetObject!;

        object IProvideValueTarget.TargetProperty => ProvideTargetProperty!;

        /// <summary>
        /// The parents being built, the nearest first, then those of the parent service provider.
        /// </summary>
        public IEnumerable<object> Parents
        {
            get
            {
                for (var i = _parents.Count - 1; i >= 0; i--)
                    yield return _parents[i];
                if (ParentProvider is { } parent)
                    foreach (var item in parent.Parents)
                        yield return item;
            }
        }

        public IReadOnlyList<object> DirectParentsStack => _parents;

        public IAvaloniaXamlIlEagerParentStackProvider? ParentProvider =>
            (_parentServiceProvider?.GetService(typeof(IAvaloniaXamlIlParentStackProvider)) as IAvaloniaXamlIlParentStackProvider)
            ?.AsEagerParentStackProvider();

        public object? GetService(Type serviceType)
        {
            if (serviceType == typeof(INameScope))
                return AvaloniaNameScope;
            if (serviceType != typeof(object) && serviceType.IsInstanceOfType(this))
                return this;
            foreach (var provider in _staticProviders)
                if (serviceType.IsInstanceOfType(provider))
                    return provider;
            return _parentServiceProvider?.GetService(serviceType);
        }

        IContainer? ITypeDescriptorContext.Container => null;

        object? ITypeDescriptorContext.Instance => ProvideTargetObject;

        PropertyDescriptor? ITypeDescriptorContext.PropertyDescriptor => null;

        bool ITypeDescriptorContext.OnComponentChanging() => false;

        void ITypeDescriptorContext.OnComponentChanged()
        {
        }
    }
}

/// <summary>
/// The properties that compiled markup extensions are provided for, as their <see cref="IProvideValueTarget"/> target.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static class XamlIlHelpers
{
    public static IPropertyInfo RelativeSourcePropertyInfo() => new ClrPropertyInfo(nameof(ReflectionBindingExtension.RelativeSource),
        target => ((ReflectionBindingExtension)target).RelativeSource,
        (target, value) => ((ReflectionBindingExtension)target).RelativeSource = (RelativeSource?)value, typeof(RelativeSource));

    public static IPropertyInfo SetterValuePropertyInfo() => new ClrPropertyInfo(nameof(Setter.Value),
        target => ((Setter)target).Value, (target, value) => ((Setter)target).Value = value, typeof(object));

    public static IPropertyInfo BindingsPropertyInfo() => new ClrPropertyInfo(nameof(MultiBinding.Bindings),
        target => ((MultiBinding)target).Bindings, null, typeof(IList<IBinding>));
}

/// <summary>
/// Sets a property that the compiled XAML may give either a value or a binding.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static class XamlDynamicSetters
{
    /// <summary>
    /// Sets or binds <see cref="ContentPresenter.Content"/> at the given priority.
    /// </summary>
    public static void Bind_0(ContentPresenter target, BindingPriority priority, object? value)
    {
        if (value is IBinding binding)
            target.Bind(ContentPresenter.ContentProperty, binding);
        else
            target.SetValue(ContentPresenter.ContentProperty, value, priority);
    }

    public static void bg(ContentPresenter target, BindingPriority priority, object? value) => Bind_0(target, priority, value);
}

/// <summary>
/// The XML namespace information of the compiled XAML, which the <c>Singleton</c> of every closure hands to its
/// context. The compiled files declare no XML namespace of their own, so the map is empty.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class XamlIlXmlNamespaceInfo : IAvaloniaXamlIlXmlNamespaceInfoProvider
{
    public static XamlIlXmlNamespaceInfo Singleton { get; } = new();

    public IReadOnlyDictionary<string, IReadOnlyList<AvaloniaXamlIlXmlNamespaceInfo>> XmlNamespaces { get; } =
        new Dictionary<string, IReadOnlyList<AvaloniaXamlIlXmlNamespaceInfo>>();
}
