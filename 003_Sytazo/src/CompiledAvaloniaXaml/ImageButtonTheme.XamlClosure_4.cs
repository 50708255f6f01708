/*
 * Builds the control theme for ImageButton. It sets base values for layout, image sizing,
 * foreground and a transparent background, and defers the template's content to Build_2. It then
 * adds pointer-over, pressed and disabled styles, each of which restyles one named part inside the
 * template through TemplatePartStyle. Most state values come from FirstUsableBinding, which feeds
 * several templated-parent properties, listed in priority order, into one multi-binding. The
 * styles are added in the order pointer-over, pressed, disabled, so when several match at once,
 * the later one takes precedence for the same part and property.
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
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Sytazo.GurnetUi.Controls;
using Sytazo.GurnetUi.Converters;
namespace CompiledAvaloniaXaml {
    public partial class AvaloniaResources {
        private partial class XamlClosure_4 {
            /// <summary>
            /// Returns a new ControlTheme on every call. The service provider e is used only to
            /// hand on to the deferred template factory.
            /// </summary>
            public static unsafe object Build_1(IServiceProvider e) {
                var theme = new ControlTheme { TargetType = typeof(ImageButton) };
                theme.Add(new Setter(Control.FocusAdornerProperty, null));
                theme.Add(new Setter(Layoutable.UseLayoutRoundingProperty, true));
                theme.Add(new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
                theme.Add(new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
                theme.Add(new Setter(ImageButtonBase.LayoutProperty, ImageButtonLayout.ImageUnderContent));
                theme.Add(new Setter(ImageButtonBase.ImageStretchProperty, Stretch.Fill));
                // The image size follows the button's own Width and Height through a Self binding.
                // If Width is unset, it stays NaN, and that NaN flows into ImageWidth unchanged.
                theme.Add(new Setter(ImageButtonBase.ImageWidthProperty,
                    new Binding("Width") { RelativeSource = new RelativeSource(RelativeSourceMode.Self) }));
                theme.Add(new Setter(ImageButtonBase.ImageHeightProperty,
                    new Binding("Height") { RelativeSource = new RelativeSource(RelativeSourceMode.Self) }));
                theme.Add(new Setter(TemplatedControl.ForegroundProperty,
                    new DynamicResourceExtension("brush-text-gray-primary")));
                // The alpha byte is zero, so the brush is fully transparent but still not null.
                theme.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFFu)));
                // The template content is not built here. A deferred factory calls Build_2 through
                // a function pointer and passes it the same provider e.
                theme.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>(
                        (IntPtr)(delegate*<IServiceProvider, object>)(&Build_2), e)
                }));

                // These styles match only while IsEnabled is true. A disabled control under the
                // pointer therefore gets none of the hover values.
                theme.Add(TemplatePartStyle(EnabledStateSelector(":pointerover"), typeof(ContentPresenter), "PART_Content",
                    new Setter(ContentPresenter.ForegroundProperty, FirstUsableBinding("HoverForeground", "Foreground"))));
                theme.Add(TemplatePartStyle(EnabledStateSelector(":pointerover"), typeof(Image), "PART_Image",
                    new Setter(Image.SourceProperty, FirstUsableBinding("HoverImageSource", "ImageSource"))));
                theme.Add(TemplatePartStyle(EnabledStateSelector(":pointerover"), typeof(Border), "PART_TemplateRoot",
                    new Setter(Border.BackgroundProperty, FirstUsableBinding("HoverBackground", "Background")),
                    new Setter(Border.BorderBrushProperty, FirstUsableBinding("HoverBorderBrush", "BorderBrush"))));

                // In the pressed state, the bindings list the pressed property first, then the
                // hover property, then the base property. Because pressed styles are added after
                // hover styles, they take precedence while both states are active.
                theme.Add(TemplatePartStyle(EnabledStateSelector(":pressed"), typeof(ContentPresenter), "PART_Content",
                    new Setter(ContentPresenter.ForegroundProperty, FirstUsableBinding("PressedForeground", "HoverForeground", "Foreground"))));
                theme.Add(TemplatePartStyle(EnabledStateSelector(":pressed"), typeof(Image), "PART_Image",
                    new Setter(Image.SourceProperty, FirstUsableBinding("PressedImageSource", "HoverImageSource", "ImageSource"))));
                theme.Add(TemplatePartStyle(EnabledStateSelector(":pressed"), typeof(Border), "PART_TemplateRoot",
                    new Setter(Border.BackgroundProperty, FirstUsableBinding("PressedBackground", "HoverBackground", "Background")),
                    new Setter(Border.BorderBrushProperty, FirstUsableBinding("PressedBorderBrush", "HoverBorderBrush", "BorderBrush"))));

                // This selector has no IsEnabled check; only the :disabled pseudo-class decides
                // it. Unlike the other parts, Opacity is bound straight to DisabledOpacity, with
                // no fallback.
                var disabled = Selectors.Nesting(null).Class(":disabled");
                theme.Add(TemplatePartStyle(disabled, typeof(ContentPresenter), "PART_Content",
                    new Setter(ContentPresenter.ForegroundProperty, FirstUsableBinding("DisabledForeground", "Foreground"))));
                theme.Add(TemplatePartStyle(disabled, typeof(Border), "PART_TemplateRoot",
                    new Setter(Border.BackgroundProperty, FirstUsableBinding("DisabledBackground", "Background")),
                    new Setter(Border.BorderBrushProperty, FirstUsableBinding("DisabledBorderBrush", "BorderBrush")),
                    new Setter(Visual.OpacityProperty,
                        new Binding("DisabledOpacity") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent) })));
                return theme;
            }

            /// <summary>
            /// For example, ":pressed" yields a selector meaning "the themed control, when
            /// IsEnabled equals true and it has :pressed".
            /// </summary>
            private static Selector EnabledStateSelector(string pseudoClass) =>
                Selectors.Nesting(null).PropertyEquals(InputElement.IsEnabledProperty, true).Class(pseudoClass);

            private static Style TemplatePartStyle(Selector state, Type partType, string partName, params SetterBase[] setters) {
                // The selector steps from the state selector into the control's template and
                // matches a child that is both of partType and named partName, such as an Image
                // named PART_Image.
                var style = new Style { Selector = state.Template().OfType(partType).Name(partName) };
                foreach (var setter in setters)
                    style.Add(setter);
                return style;
            }

            /// <summary>
            /// Every inner binding reads from the templated parent and is one-way. The converter
            /// receives their values in the same order as the paths.
            /// </summary>
            private static MultiBinding FirstUsableBinding(params string[] paths) {
                var multiBinding = new MultiBinding {
                    Converter = MultiObjectConverters.FirstUsableObject,
                    Mode = BindingMode.OneWay
                };
                foreach (var path in paths)
                    multiBinding.Bindings.Add(new Binding(path) {
                        RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                        Mode = BindingMode.OneWay
                    });
                return multiBinding;
            }
        }
    }
}
