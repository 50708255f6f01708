/*
 * Builds a control theme for IconToggleButton: base setters, a lazily built template, and state
 * styles for hover, pressed, checked, checked-and-hover, disabled and checked-and-disabled. Each
 * state style is assembled by three helpers that target the PART_Content presenter, the PART_Image
 * path and the PART_TemplateRoot border inside the template. Every state value is a MultiBinding
 * over several properties of the templated control, listed from the most specific state to the
 * base property, and the FirstUsableObject converter receives their values in that order.
 */
using System;
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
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
namespace CompiledAvaloniaXaml
{
    public partial class AvaloniaResources
    {
        private partial class XamlClosure_13
        {
            /// <summary>
            /// The unsafe modifier is required only to take the address of Build_2 as a function
            /// pointer for the deferred template factory.
            /// </summary>
            public static unsafe object Build_1(IServiceProvider serviceProvider)
            {
                var theme = new ControlTheme { TargetType = typeof(IconToggleButton) };

                // A null focus adorner means no focus visual is drawn around the button.
                theme.Add(new Setter(Control.FocusAdornerProperty, null));
                theme.Add(new Setter(Layoutable.UseLayoutRoundingProperty, true));
                theme.Add(new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
                theme.Add(new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
                // Image placement, stretch and size are set on the control itself, so a caller's
                // local values take priority over these theme defaults.
                theme.Add(new Setter(ImageToggleButtonBase.LayoutProperty, ImageButtonLayout.ImageUnderContent));
                theme.Add(new Setter(ImageToggleButtonBase.ImageStretchProperty, Stretch.Fill));
                // The Self binding makes the image size follow the button's own Width and Height;
                // if those are unset (NaN), the image sizes receive NaN as well.
                theme.Add(new Setter(ImageToggleButtonBase.ImageWidthProperty,
                    new Binding("Width") { RelativeSource = new RelativeSource(RelativeSourceMode.Self) }));
                theme.Add(new Setter(ImageToggleButtonBase.ImageHeightProperty,
                    new Binding("Height") { RelativeSource = new RelativeSource(RelativeSourceMode.Self) }));
                // DynamicResourceExtension resolves the brush by key at runtime, so a theme switch
                // that replaces the resource updates the button.
                theme.Add(new Setter(IconToggleButton.FillProperty, new DynamicResourceExtension("brush-icon-gray-primary")));
                theme.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("brush-text-gray-primary")));
                // The alpha byte of this ARGB value is zero, so the background is transparent but
                // still a non-null brush.
                theme.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFFu)));

                // The template content is not built here; the factory calls Build_2 with this
                // service provider when the template is applied.
                var template = new ControlTemplate();
                template.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>(
                    (nint)(delegate*<IServiceProvider, object>)&Build_2, serviceProvider);
                theme.Add(new Setter(TemplatedControl.TemplateProperty, template));

                // Every enabled-state selector starts from this IsEnabled == true check, so none
                // of them competes with the :disabled styles.
                var enabled = Selectors.Nesting(null).PropertyEquals(InputElement.IsEnabledProperty, true);

                // Enabled, pointer over
                var hover = enabled.Class(":pointerover");
                theme.Add(ContentPart(hover,
                    "HoverForeground", "Foreground"));
                theme.Add(ImagePart(hover,
                    new[] { "HoverData", "Data" },
                    new[] { "HoverFill", "Fill" }));
                theme.Add(RootPart(hover,
                    new[] { "HoverBackground", "Background" },
                    new[] { "HoverBorderBrush", "BorderBrush" }));

                // Enabled, pressed
                var pressed = enabled.Class(":pressed");
                // Each list falls back one state at a time: an unset PressedForeground leads to
                // HoverForeground, then Foreground.
                theme.Add(ContentPart(pressed,
                    "PressedForeground", "HoverForeground", "Foreground"));
                theme.Add(ImagePart(pressed,
                    new[] { "PressedData", "HoverData", "Data" },
                    new[] { "PressedFill", "HoverFill", "Fill" }));
                theme.Add(RootPart(pressed,
                    new[] { "PressedBackground", "HoverBackground", "Background" },
                    new[] { "PressedBorderBrush", "HoverBorderBrush", "BorderBrush" }));

                // Enabled, checked
                var isChecked = enabled.Class(":checked");
                // Checked falls back to the pressed values rather than the hover values, so a
                // checked button without Checked* properties looks pressed.
                theme.Add(ContentPart(isChecked,
                    "CheckedForeground", "PressedForeground", "Foreground"));
                theme.Add(ImagePart(isChecked,
                    new[] { "CheckedData", "PressedData", "Data" },
                    new[] { "CheckedFill", "PressedFill", "Fill" }));
                theme.Add(RootPart(isChecked,
                    new[] { "CheckedBackground", "PressedBackground", "Background" },
                    new[] { "CheckedBorderBrush", "PressedBorderBrush", "BorderBrush" }));

                // Enabled, checked, pointer over
                var checkedHover = enabled.Class(":checked").Class(":pointerover");
                // These styles are added after the single :checked and :pointerover styles, so
                // when both classes match, these setters come later in the theme.
                theme.Add(ContentPart(checkedHover,
                    "CheckedHoverForeground", "CheckedForeground", "PressedForeground", "Foreground"));
                theme.Add(ImagePart(checkedHover,
                    new[] { "CheckedHoverData", "CheckedData", "PressedData", "Data" },
                    new[] { "CheckedHoverFill", "CheckedFill", "PressedFill", "Fill" }));
                theme.Add(RootPart(checkedHover,
                    new[] { "CheckedHoverBackground", "CheckedBackground", "PressedBackground", "Background" },
                    new[] { "CheckedHoverBorderBrush", "CheckedBorderBrush", "PressedBorderBrush", "BorderBrush" }));

                // Disabled
                var disabled = Selectors.Nesting(null).Class(":disabled");
                // The disabled selectors have no IsEnabled check, so they also match a control
                // that carries :disabled for other reasons.
                theme.Add(ContentPart(disabled,
                    "DisabledForeground", "Foreground"));
                theme.Add(ImagePart(disabled,
                    new[] { "DisabledData", "Data" },
                    new[] { "DisabledFill", "Fill" }));
                // Only the root border gets the extra Opacity setter, bound to the control's
                // DisabledOpacity; the content and image are dimmed because they sit inside that
                // border.
                theme.Add(RootPart(disabled,
                    new[] { "DisabledBackground", "Background" },
                    new[] { "DisabledBorderBrush", "BorderBrush" },
                    new Setter(Visual.OpacityProperty, TemplatedParentBinding("DisabledOpacity"))));

                // Checked, disabled
                var checkedDisabled = Selectors.Nesting(null).Class(":checked").Class(":disabled");
                // Added after the plain disabled styles so that a checked, disabled button gets
                // the Checked-specific values, falling back to the Disabled ones.
                theme.Add(ContentPart(checkedDisabled,
                    "CheckedDisabledForeground", "DisabledForeground", "Foreground"));
                theme.Add(ImagePart(checkedDisabled,
                    new[] { "CheckedDisabledData", "DisabledData", "Data" },
                    new[] { "CheckedDisabledFill", "DisabledFill", "Fill" }));
                theme.Add(RootPart(checkedDisabled,
                    new[] { "CheckedDisabledBackground", "DisabledBackground", "Background" },
                    new[] { "CheckedDisabledBorderBrush", "DisabledBorderBrush", "BorderBrush" },
                    new Setter(Visual.OpacityProperty, TemplatedParentBinding("DisabledOpacity"))));

                return theme;
            }

            /// <summary>
            /// Narrows the state selector into the template, to a ContentPresenter named
            /// PART_Content, and binds its Foreground to the fallback chain.
            /// </summary>
            private static Style ContentPart(Selector state, params string[] foregroundPaths)
            {
                var style = new Style
                {
                    Selector = state.Template().OfType(typeof(ContentPresenter)).Name("PART_Content"),
                };
                style.Add(new Setter(ContentPresenter.ForegroundProperty, FirstUsable(foregroundPaths)));
                return style;
            }

            /// <summary>
            /// Both Data and Fill of the PART_Image path get their own fallback chain, so a state
            /// can swap only the icon geometry or only its colour.
            /// </summary>
            private static Style ImagePart(Selector state, string[] dataPaths, string[] fillPaths)
            {
                var style = new Style
                {
                    Selector = state.Template().OfType(typeof(Path)).Name("PART_Image"),
                };
                style.Add(new Setter(Path.DataProperty, FirstUsable(dataPaths)));
                style.Add(new Setter(Shape.FillProperty, FirstUsable(fillPaths)));
                return style;
            }

            /// <summary>
            /// Besides the background and border brush, the optional setter is added only when
            /// given; the disabled states use it for opacity.
            /// </summary>
            private static Style RootPart(Selector state, string[] backgroundPaths, string[] borderBrushPaths, Setter extraSetter = null)
            {
                var style = new Style
                {
                    Selector = state.Template().OfType(typeof(Border)).Name("PART_TemplateRoot"),
                };
                style.Add(new Setter(Border.BackgroundProperty, FirstUsable(backgroundPaths)));
                style.Add(new Setter(Border.BorderBrushProperty, FirstUsable(borderBrushPaths)));
                // A null extraSetter is skipped, since the enabled states pass none.
                if (extraSetter != null)
                {
                    style.Add(extraSetter);
                }
                return style;
            }

            /// <summary>
            /// TemplatedParent resolves the path on the IconToggleButton that owns the template,
            /// not on the element inside the template that the style targets.
            /// </summary>
            private static Binding TemplatedParentBinding(string path)
            {
                return new Binding(path)
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                };
            }

            /// <summary>
            /// For example, ("PressedFill", "HoverFill", "Fill") gives three child bindings, and
            /// the converter receives their values in that same order.
            /// </summary>
            private static MultiBinding FirstUsable(params string[] paths)
            {
                var multiBinding = new MultiBinding
                {
                    Converter = MultiObjectConverters.FirstUsableObject,
                    Mode = BindingMode.OneWay,
                };
                // Every child is set to OneWay, like the MultiBinding itself, so template parts
                // never write back into the control's state properties.
                foreach (var path in paths)
                {
                    var binding = TemplatedParentBinding(path);
                    binding.Mode = BindingMode.OneWay;
                    multiBinding.Bindings.Add(binding);
                }
                return multiBinding;
            }
        }
    }
}
