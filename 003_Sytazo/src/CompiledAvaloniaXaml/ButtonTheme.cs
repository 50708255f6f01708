/*
 * Builds the control theme for the Sytazo.GurnetUi Button. Base setters supply colours from
 * dynamic resources and a control template whose content comes from Build_2. Six styles recolour
 * two named template parts for the pointer-over, pressed and disabled states. Their setter values
 * are multi-bindings that read several properties of the templated button through one converter.
 * Two private helpers build those bindings and the template-part selectors that Build_1 uses.
 */
using System;
using Avalonia;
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
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public partial class AvaloniaResources
    {
        private partial class XamlClosure_6
        {
            public static object Build_1(global::System.IServiceProvider? provider)
            {
                var theme = new ControlTheme { TargetType = typeof(Sytazo.GurnetUi.Controls.Button) };

                // A null focus adorner means no focus visual is drawn around the button.
                theme.Add(new Setter(Control.FocusAdornerProperty, null));
                theme.Add(new Setter(Layoutable.UseLayoutRoundingProperty, true));
                theme.Add(new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
                theme.Add(new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
                theme.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("brush-text-white")));
                theme.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("brush-brand-normal")));
                theme.Add(new Setter(Sytazo.GurnetUi.Controls.Button.HoverBackgroundProperty, new DynamicResourceExtension("brush-brand-hover")));
                theme.Add(new Setter(Sytazo.GurnetUi.Controls.Button.PressedBackgroundProperty, new DynamicResourceExtension("brush-brand-pressed")));
                // The template content is not built here; Build_2 produces the control tree when
                // the template is applied, using the provider passed in.
                theme.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(Build_2, provider!)
                }));

                // Hover and pressed selectors require IsEnabled to be true, so while the button is
                // disabled only the disabled styles match these parts.
                var hoverContent = new Style { Selector = TemplatePart(":pointerover", true, typeof(ContentPresenter), "PART_Content") };
                hoverContent.Add(new Setter(ContentPresenter.ForegroundProperty, FirstUsable("HoverForeground", "Foreground")));
                theme.Add(hoverContent);

                var hoverRoot = new Style { Selector = TemplatePart(":pointerover", true, typeof(Border), "PART_TemplateRoot") };
                hoverRoot.Add(new Setter(Border.BackgroundProperty, FirstUsable("HoverBackground", "Background")));
                hoverRoot.Add(new Setter(Border.BorderBrushProperty, FirstUsable("HoverBorderBrush", "BorderBrush")));
                theme.Add(hoverRoot);

                // Added after the hover styles, so when the button is both pointed at and pressed,
                // these later setters take precedence over the hover ones.
                var pressedContent = new Style { Selector = TemplatePart(":pressed", true, typeof(ContentPresenter), "PART_Content") };
                // The converter receives the values in path order, so PressedForeground comes
                // first, then HoverForeground, then Foreground.
                pressedContent.Add(new Setter(ContentPresenter.ForegroundProperty, FirstUsable("PressedForeground", "HoverForeground", "Foreground")));
                theme.Add(pressedContent);

                var pressedRoot = new Style { Selector = TemplatePart(":pressed", true, typeof(Border), "PART_TemplateRoot") };
                pressedRoot.Add(new Setter(Border.BackgroundProperty, FirstUsable("PressedBackground", "HoverBackground", "Background")));
                pressedRoot.Add(new Setter(Border.BorderBrushProperty, FirstUsable("PressedBorderBrush", "HoverBorderBrush", "BorderBrush")));
                theme.Add(pressedRoot);

                // No IsEnabled test is needed here, because the :disabled pseudo-class already
                // implies the control is disabled.
                var disabledContent = new Style { Selector = TemplatePart(":disabled", false, typeof(ContentPresenter), "PART_Content") };
                disabledContent.Add(new Setter(ContentPresenter.ForegroundProperty, FirstUsable("DisabledForeground", "Foreground")));
                theme.Add(disabledContent);

                var disabledRoot = new Style { Selector = TemplatePart(":disabled", false, typeof(Border), "PART_TemplateRoot") };
                disabledRoot.Add(new Setter(Border.BackgroundProperty, FirstUsable("DisabledBackground", "Background")));
                disabledRoot.Add(new Setter(Border.BorderBrushProperty, FirstUsable("DisabledBorderBrush", "BorderBrush")));
                // Unlike the colour setters, opacity reads a single templated-parent property
                // without the converter.
                disabledRoot.Add(new Setter(Visual.OpacityProperty, new Binding("DisabledOpacity")
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
                }));
                theme.Add(disabledRoot);

                return theme;
            }

            /// <summary>
            /// Template parts use this one-way binding to read the named property of the button the
            /// template is applied to, so the part tracks changes to that property.
            /// </summary>
            private static IBinding FromTemplatedParent(string path)
            {
                return new Binding(path, BindingMode.OneWay)
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
                };
            }

            /// <summary>
            /// Each path becomes one child binding, and the converter is handed their current
            /// values in the order the paths were given. With one path, the converter still
            /// receives a single value.
            /// </summary>
            private static MultiBinding FirstUsable(params string[] paths)
            {
                var binding = new MultiBinding
                {
                    Converter = MultiObjectConverters.FirstUsableObject,
                    Mode = BindingMode.OneWay
                };
                foreach (var path in paths)
                {
                    binding.Bindings.Add(FromTemplatedParent(path));
                }
                return binding;
            }

            /// <summary>
            /// Builds a nested selector under the themed control. For example, (":pressed", true,
            /// typeof(Border), "PART_TemplateRoot") yields ^[IsEnabled=True]:pressed /template/
            /// Border#PART_TemplateRoot.
            /// </summary>
            private static Selector TemplatePart(string pseudoClass, bool whenEnabled, Type partType, string partName)
            {
                var owner = Selectors.Nesting(null);
                if (whenEnabled)
                {
                    owner = Selectors.PropertyEquals(owner, InputElement.IsEnabledProperty, true);
                }
                // The parts are composed from the inside out: pseudo-class on the owner, then a
                // step into its template, then the part's type, then its name.
                return Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(owner, pseudoClass)), partType), partName);
            }
        }
    }
}
