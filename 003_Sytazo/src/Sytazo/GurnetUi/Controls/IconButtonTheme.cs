using System;
using Avalonia.Controls;
using Avalonia.Controls.Templates;

namespace Sytazo.GurnetUi.Controls;

public static partial class IconButtonTheme
{
    /// <summary>
    /// Builds the icon button's template tree, compiled with the other control templates, in a name scope of its
    /// own for each button.
    /// </summary>
    private static object TemplateContent(IServiceProvider? provider)
    {
        var nameScope = new NameScope();
        var root = (Control)CompiledAvaloniaXaml.AvaloniaResources.BuildIconButtonTemplate(new TemplateNameScopeProvider(nameScope));
        nameScope.Complete();
        return new TemplateResult<Control>(root, nameScope);
    }
}

/// <summary>
/// Hands a compiled template builder the name scope to register its parts in.
/// </summary>
internal sealed class TemplateNameScopeProvider(INameScope nameScope) : IServiceProvider
{
    public object? GetService(Type serviceType) => serviceType == typeof(INameScope) ? nameScope : null;
}
