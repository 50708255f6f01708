using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Styling;

namespace Sytazo.GurnetUi;

/// <summary>
/// Represents the theme for the Gurnet UI.
/// </summary>
public class GurnetUiTheme : Styles
{
    /// <summary>
    /// Initializes a new instance of the <see cref="GurnetUiTheme"></see> class.
    /// </summary>
    /// <param name="sp">The service provider.</param>
    public GurnetUiTheme(IServiceProvider? sp = null)
    {
        AvaloniaXamlLoader.Load(sp, this);
        // The control themes, the check-mark geometries and the shadow styles, compiled from Controls/GurnetControls.xaml.
        Add(CompiledAvaloniaXaml.AvaloniaResources.BuildGurnetControls(sp ?? XamlIlRuntimeHelpers.CreateRootServiceProviderV3(null)));
    }
}
