/*
 * Builds a control theme for the Sytazo.GurnetUi Button. Base setters give centred content, layout
 * rounding, no focus adorner, a white text brush and brand brushes looked up as dynamic resources,
 * plus a template whose visual tree Build_2 produces. Nested styles then restyle two template
 * parts, PART_Content and PART_TemplateRoot, for the pointer-over, pressed and disabled states.
 * Each state setter binds to properties of the templated button through a multi-binding, so a
 * brush for one state can fall back to a more general brush when the specific one is not usable.
 */
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Styling;
using Sytazo.GurnetUi.Converters;

namespace CompiledAvaloniaXaml
{
    public partial class AvaloniaResources
    {
        private partial class XamlClosure_2
        {
            public static unsafe object Build_1(System.IServiceProvider e)
            {
                // Local helper that makes a one-way binding to the named property of the control
                // the template is applied to. The style setters below use it only through
                // FirstUsable.
                static Binding FromTemplatedParent(string path) => new Binding(path)
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                    Mode = BindingMode.OneWay
                };

                // Makes one child binding per path, in argument order.
                // MultiObjectConverters.FirstUsableObject picks the result from those values in
                // that order. For example, FirstUsable("PressedBackground", "HoverBackground",
                // "Background") yields three child bindings, with the pressed brush first.
                static MultiBinding FirstUsable(params string[] paths)
                {
                    var multiBinding = new MultiBinding
                    {
                        Converter = MultiObjectConverters.FirstUsableObject,
                        Mode = BindingMode.OneWay
                    };
                    // If no paths are passed, the multi-binding gets no child bindings.
                    foreach (var path in paths)
                    {
                        multiBinding.Bindings.Add(FromTemplatedParent(path));
                    }
                    return multiBinding;
                }

                // The setters and styles added below apply to controls of this Button type.
                var theme = new ControlTheme
                {
                    TargetType = typeof(Sytazo.GurnetUi.Controls.Button)
                };

                // Setting the focus adorner to null means focused buttons show no adorner
                // template.
                theme.Add(new Setter(Avalonia.Controls.Control.FocusAdornerProperty, null));
                theme.Add(new Setter(Layoutable.UseLayoutRoundingProperty, true));
                theme.Add(new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
                theme.Add(new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
                // A dynamic resource follows later changes to the resource named
                // "brush-text-white". It is resolved through the service provider e that Build_1
                // receives.
                theme.Add(new Setter(TemplatedControl.ForegroundProperty,
                    new DynamicResourceExtension("brush-text-white").ProvideValue(e)));
                theme.Add(new Setter(TemplatedControl.BackgroundProperty,
                    new DynamicResourceExtension("brush-brand-normal").ProvideValue(e)));
                theme.Add(new Setter(Sytazo.GurnetUi.Controls.Button.HoverBackgroundProperty,
                    new DynamicResourceExtension("brush-brand-hover").ProvideValue(e)));
                theme.Add(new Setter(Sytazo.GurnetUi.Controls.Button.PressedBackgroundProperty,
                    new DynamicResourceExtension("brush-brand-pressed").ProvideValue(e)));
                // The template content is not built here. Build_2 is passed as a function pointer
                // together with the same provider e. Build_2 must create the parts named
                // PART_Content and PART_TemplateRoot, because the styles below select by those
                // names.
                theme.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>(
                        (nint)(delegate*<System.IServiceProvider, object>)&Build_2, e)
                }));

                // The button must have IsEnabled true and the :pointerover class. The style then
                // selects the ContentPresenter named PART_Content inside its template. Because of
                // the IsEnabled check, hovering a disabled button does not apply hover brushes.
                var hoverContent = new Style
                {
                    Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(
                        Selectors.PropertyEquals(Selectors.Nesting(null), InputElement.IsEnabledProperty, true),
                        ":pointerover")), typeof(ContentPresenter)), "PART_Content")
                };
                hoverContent.Add(new Setter(ContentPresenter.ForegroundProperty,
                    FirstUsable("HoverForeground", "Foreground")));
                theme.Add(hoverContent);

                // Same hover condition as above, but this style selects the Border named
                // PART_TemplateRoot, so the background and border brush change on hover.
                var hoverRoot = new Style
                {
                    Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(
                        Selectors.PropertyEquals(Selectors.Nesting(null), InputElement.IsEnabledProperty, true),
                        ":pointerover")), typeof(Border)), "PART_TemplateRoot")
                };
                hoverRoot.Add(new Setter(Border.BackgroundProperty,
                    FirstUsable("HoverBackground", "Background")));
                hoverRoot.Add(new Setter(Border.BorderBrushProperty,
                    FirstUsable("HoverBorderBrush", "BorderBrush")));
                theme.Add(hoverRoot);

                // The pressed styles are added after the hover styles. Both sets match while the
                // pointer is over a pressed button.
                var pressedContent = new Style
                {
                    Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(
                        Selectors.PropertyEquals(Selectors.Nesting(null), InputElement.IsEnabledProperty, true),
                        ":pressed")), typeof(ContentPresenter)), "PART_Content")
                };
                // HoverForeground is the middle fallback. A button that sets a hover brush but no
                // pressed brush therefore keeps its hover look while pressed.
                pressedContent.Add(new Setter(ContentPresenter.ForegroundProperty,
                    FirstUsable("PressedForeground", "HoverForeground", "Foreground")));
                theme.Add(pressedContent);

                var pressedRoot = new Style
                {
                    Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(
                        Selectors.PropertyEquals(Selectors.Nesting(null), InputElement.IsEnabledProperty, true),
                        ":pressed")), typeof(Border)), "PART_TemplateRoot")
                };
                pressedRoot.Add(new Setter(Border.BackgroundProperty,
                    FirstUsable("PressedBackground", "HoverBackground", "Background")));
                pressedRoot.Add(new Setter(Border.BorderBrushProperty,
                    FirstUsable("PressedBorderBrush", "HoverBorderBrush", "BorderBrush")));
                theme.Add(pressedRoot);

                // The disabled styles depend only on the :disabled class and have no IsEnabled
                // check.
                var disabledContent = new Style
                {
                    Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(
                        Selectors.Nesting(null), ":disabled")), typeof(ContentPresenter)), "PART_Content")
                };
                disabledContent.Add(new Setter(ContentPresenter.ForegroundProperty,
                    FirstUsable("DisabledForeground", "Foreground")));
                theme.Add(disabledContent);

                var disabledRoot = new Style
                {
                    Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(
                        Selectors.Nesting(null), ":disabled")), typeof(Border)), "PART_TemplateRoot")
                };
                disabledRoot.Add(new Setter(Border.BackgroundProperty,
                    FirstUsable("DisabledBackground", "Background")));
                disabledRoot.Add(new Setter(Border.BorderBrushProperty,
                    FirstUsable("DisabledBorderBrush", "BorderBrush")));
                // This is a plain binding with no fallback chain and no explicit mode. It sets
                // Opacity on the root Border, so the whole template, content included, fades by
                // the button's DisabledOpacity.
                disabledRoot.Add(new Setter(Avalonia.Visual.OpacityProperty, new Binding("DisabledOpacity")
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
                }));
                theme.Add(disabledRoot);

                return theme;
            }
        }
    }
}
