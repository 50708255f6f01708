/*
 * Builds the control theme for the Sytazo RadioButton, with default property values, a template
 * whose visual tree is produced later by Build_14, and child styles for hover, pressed, checked,
 * checked-hover, disabled and checked-disabled states. Each child style selects one of two named
 * parts inside the applied template: the ContentPresenter "PART_Content", which gets a foreground,
 * or the Border "PART_TemplateRoot", which gets background, border brush and sometimes opacity.
 * Every state value comes from a MultiBinding over properties of the templated RadioButton. These
 * are listed most specific first and end in the plain property, for
 * MultiObjectConverters.FirstUsableObject to combine. The small helper methods only build
 * selectors and bindings, and they create fresh objects on every call.
 */
#nullable enable
#pragma warning disable

using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Styling;
using Sytazo.GurnetUi.Converters;

namespace CompiledAvaloniaXaml
{
    public partial class AvaloniaResources
    {
        private partial class XamlClosure_6
        {
            /// <summary>
            /// Marked unsafe only because it takes the address of Build_14 as a function pointer.
            /// It returns the finished ControlTheme as an object for the resource loader that calls
            /// it.
            /// </summary>
            public static unsafe object Build_13(IServiceProvider serviceProvider)
            {
                // Brushes are DynamicResourceExtension keys, so they are looked up at runtime in
                // the resource tree and follow later changes to those resources. Setting
                // FocusAdorner to null means no focus adorner is drawn for this control.
                var theme = new ControlTheme
                {
                    TargetType = typeof(global::Sytazo.GurnetUi.Controls.RadioButton),
                    Setters =
                    {
                        new Setter(Control.FocusAdornerProperty, null),
                        new Setter(Layoutable.UseLayoutRoundingProperty, true),
                        new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                        new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                        new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("brush-text-white")),
                        new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("brush-brand-normal")),
                        new Setter(global::Sytazo.GurnetUi.Controls.RadioButton.HoverBackgroundProperty, new DynamicResourceExtension("brush-brand-hover")),
                        new Setter(global::Sytazo.GurnetUi.Controls.RadioButton.PressedBackgroundProperty, new DynamicResourceExtension("brush-brand-pressed")),
                        new Setter(TemplatedControl.TemplateProperty, new global::Avalonia.Markup.Xaml.Templates.ControlTemplate
                        {
                            // The template's visual tree is not built here. The deferred factory
                            // stores a pointer to Build_14 together with this service provider, so
                            // the tree is created when the template is applied to a control.
                            Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>(
                                (nint)(delegate*<IServiceProvider, object>)&Build_14,
                                serviceProvider)
                        }),
                    },
                    Children =
                    {
                        new Style
                        {
                            // The composed selector here is the equivalent of
                            // "^[IsEnabled=true]:pointerover /template/
                            // ContentPresenter#PART_Content". Enabled() excludes these hover,
                            // pressed and checked styles while the control's own IsEnabled is
                            // false. Order matters: the combined checked-and-pointerover styles
                            // come after the single-state ones so that they can take precedence
                            // where both match.
                            Selector = ContentPart(Selectors.Class(Enabled(), ":pointerover")),
                            Setters =
                            {
                                new Setter(ContentPresenter.ForegroundProperty, FirstUsableBinding("HoverForeground", "Foreground")),
                            },
                        },
                        new Style
                        {
                            Selector = RootPart(Selectors.Class(Enabled(), ":pointerover")),
                            Setters =
                            {
                                new Setter(Border.BackgroundProperty, FirstUsableBinding("HoverBackground", "Background")),
                                new Setter(Border.BorderBrushProperty, FirstUsableBinding("HoverBorderBrush", "BorderBrush")),
                            },
                        },
                        new Style
                        {
                            Selector = ContentPart(Selectors.Class(Enabled(), ":pressed")),
                            Setters =
                            {
                                new Setter(ContentPresenter.ForegroundProperty, FirstUsableBinding("PressedForeground", "HoverForeground", "Foreground")),
                            },
                        },
                        new Style
                        {
                            Selector = RootPart(Selectors.Class(Enabled(), ":pressed")),
                            Setters =
                            {
                                new Setter(Border.BackgroundProperty, FirstUsableBinding("PressedBackground", "HoverBackground", "Background")),
                                new Setter(Border.BorderBrushProperty, FirstUsableBinding("PressedBorderBrush", "HoverBorderBrush", "BorderBrush")),
                            },
                        },
                        new Style
                        {
                            Selector = ContentPart(Selectors.Class(Enabled(), ":checked")),
                            Setters =
                            {
                                new Setter(ContentPresenter.ForegroundProperty, FirstUsableBinding("CheckedForeground", "PressedForeground", "Foreground")),
                            },
                        },
                        new Style
                        {
                            Selector = RootPart(Selectors.Class(Enabled(), ":checked")),
                            Setters =
                            {
                                new Setter(Border.BackgroundProperty, FirstUsableBinding("CheckedBackground", "PressedBackground", "Background")),
                                new Setter(Border.BorderBrushProperty, FirstUsableBinding("CheckedBorderBrush", "PressedBorderBrush", "BorderBrush")),
                            },
                        },
                        new Style
                        {
                            Selector = ContentPart(Selectors.Class(Selectors.Class(Enabled(), ":checked"), ":pointerover")),
                            Setters =
                            {
                                new Setter(ContentPresenter.ForegroundProperty, FirstUsableBinding("CheckedHoverForeground", "CheckedForeground", "PressedForeground", "Foreground")),
                            },
                        },
                        new Style
                        {
                            Selector = RootPart(Selectors.Class(Selectors.Class(Enabled(), ":checked"), ":pointerover")),
                            Setters =
                            {
                                new Setter(Border.BackgroundProperty, FirstUsableBinding("CheckedHoverBackground", "CheckedBackground", "PressedBackground", "Background")),
                                new Setter(Border.BorderBrushProperty, FirstUsableBinding("CheckedHoverBorderBrush", "CheckedBorderBrush", "PressedBorderBrush", "BorderBrush")),
                            },
                        },
                        new Style
                        {
                            Selector = ContentPart(Selectors.Class(Selectors.Nesting(null), ":disabled")),
                            Setters =
                            {
                                new Setter(ContentPresenter.ForegroundProperty, FirstUsableBinding("DisabledForeground", "Foreground")),
                            },
                        },
                        new Style
                        {
                            Selector = RootPart(Selectors.Class(Selectors.Nesting(null), ":disabled")),
                            Setters =
                            {
                                new Setter(Border.BackgroundProperty, FirstUsableBinding("DisabledBackground", "Background")),
                                new Setter(Border.BorderBrushProperty, FirstUsableBinding("DisabledBorderBrush", "BorderBrush")),
                                new Setter(Visual.OpacityProperty, DisabledOpacityBinding()),
                            },
                        },
                        new Style
                        {
                            Selector = ContentPart(Selectors.Class(Selectors.Class(Selectors.Nesting(null), ":checked"), ":disabled")),
                            Setters =
                            {
                                new Setter(ContentPresenter.ForegroundProperty, FirstUsableBinding("CheckedDisabledForeground", "DisabledForeground", "Foreground")),
                            },
                        },
                        new Style
                        {
                            Selector = RootPart(Selectors.Class(Selectors.Class(Selectors.Nesting(null), ":checked"), ":disabled")),
                            Setters =
                            {
                                new Setter(Border.BackgroundProperty, FirstUsableBinding("CheckedDisabledBackground", "DisabledBackground", "Background")),
                                new Setter(Border.BorderBrushProperty, FirstUsableBinding("CheckedDisabledBorderBrush", "DisabledBorderBrush", "BorderBrush")),
                                new Setter(Visual.OpacityProperty, DisabledOpacityBinding()),
                            },
                        },
                    },
                };

                // The theme is returned without being registered anywhere. The caller is
                // responsible for storing it under a resource key.
                return theme;
            }

            /// <summary>
            /// Matches the styled control itself (the nesting parent) only while its IsEnabled
            /// equals true. A new selector instance is built on every call.
            /// </summary>
            private static Selector Enabled()
            {
                return Selectors.PropertyEquals(Selectors.Nesting(null), InputElement.IsEnabledProperty, true);
            }

            /// <summary>
            /// Steps from the owner selector into its template and narrows the match to a
            /// ContentPresenter named "PART_Content". If the template has no such element, the
            /// style matches nothing.
            /// </summary>
            private static Selector ContentPart(Selector owner)
            {
                return Selectors.Name(Selectors.OfType(Selectors.Template(owner), typeof(ContentPresenter)), "PART_Content");
            }

            /// <summary>
            /// Steps from the owner selector into its template and narrows the match to the Border
            /// named "PART_TemplateRoot", which carries the background, border brush and opacity.
            /// </summary>
            private static Selector RootPart(Selector owner)
            {
                return Selectors.Name(Selectors.OfType(Selectors.Template(owner), typeof(Border)), "PART_TemplateRoot");
            }

            /// <summary>
            /// Reads the named property from the RadioButton that the template is applied to.
            /// OneWay means template elements never write back to the control's properties.
            /// </summary>
            private static Binding TemplatedParentBinding(string path)
            {
                return new Binding(path)
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                    Mode = BindingMode.OneWay
                };
            }

            /// <summary>
            /// The binding order follows the argument order, which is the fallback order. For
            /// example, ("PressedForeground", "HoverForeground", "Foreground") yields three child
            /// bindings in that sequence. Calling it with no paths gives a MultiBinding that has no
            /// child bindings.
            /// </summary>
            private static MultiBinding FirstUsableBinding(params string[] paths)
            {
                var binding = new MultiBinding
                {
                    Converter = MultiObjectConverters.FirstUsableObject,
                    Mode = BindingMode.OneWay
                };

                // Each path becomes its own templated-parent binding, so every child binding
                // updates on its own when its source property changes.
                foreach (var path in paths)
                {
                    binding.Bindings.Add(TemplatedParentBinding(path));
                }

                return binding;
            }

            /// <summary>
            /// Shared by both disabled root styles. Unlike TemplatedParentBinding, no Mode is set
            /// here, so the default binding mode of the target Opacity property applies.
            /// </summary>
            private static Binding DisabledOpacityBinding()
            {
                return new Binding("DisabledOpacity")
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
                };
            }
        }
    }
}
