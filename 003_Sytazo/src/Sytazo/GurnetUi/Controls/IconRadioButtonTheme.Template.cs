using Avalonia.Controls;

namespace Sytazo.GurnetUi.Controls;

public static partial class IconRadioButtonTheme
{
    /// <summary>
    /// Builds the icon radio button's template tree, compiled with the other control templates, registering its
    /// parts in the template's name scope.
    /// </summary>
    private static Control BuildTemplate(IconRadioButton button, INameScope scope) =>
        (Control)CompiledAvaloniaXaml.AvaloniaResources.BuildIconRadioButtonTemplate(new TemplateNameScopeProvider(scope));
}
