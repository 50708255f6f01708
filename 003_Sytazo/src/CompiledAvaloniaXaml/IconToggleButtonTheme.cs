/*
 * Builds the control theme for IconToggleButton in code: base setters on the button itself, a
 * template whose content is made later through Build_10, and state styles that restyle three named
 * template parts. Each state style pairs a selector built by Enabled and Part with setters whose
 * values come from FirstUsable, which binds a part property to a chain of the button's own state
 * properties, most specific first. StateStyle gathers those setters into one style per state and
 * part. The states are hover, pressed, checked, checked under the pointer, disabled, and checked
 * and disabled, and they are added in that order, which settles which values apply when several
 * match.
 */
namespace CompiledAvaloniaXaml {
    using System;
    using Avalonia.Data;
    using Avalonia.Styling;

    public partial class AvaloniaResources {

        private partial class XamlClosure_6 {

            /// <summary>
            /// Returns the finished ControlTheme as object; serviceProvider is used only when the
            /// template is created below, and the method is unsafe because it takes the address of
            /// Build_10 as a function pointer.
            /// </summary>
            public static unsafe object Build_9(global::System.IServiceProvider serviceProvider) {
                // Matches the templated control itself only while IsEnabled is true, so the
                // enabled state styles never apply to a disabled control.
                Selector Enabled() =>
                    Selectors.PropertyEquals(Selectors.Nesting(null), global::Avalonia.Input.InputElement.IsEnabledProperty, true);

                // Targets a named template part of the given type under the control in the given
                // state; the part name and type must both match the template built by Build_10, or
                // the style applies to nothing.
                Selector Part(Selector state, Type partType, string partName) =>
                    Selectors.Name(Selectors.OfType(Selectors.Template(state), partType), partName);

                // Each path binds to a property on the templated parent, in order from the most
                // specific state to the base value; FirstUsableObject picks among them, so the
                // order of the arguments is the fallback order. For example
                // FirstUsable("PressedFill", "HoverFill", "Fill") gives the hover fill when
                // PressedFill is unset.
                MultiBinding FirstUsable(params string[] paths) {
                    // Both the multi-binding and each child binding are one-way, so values only
                    // flow from the button to the template part and a part never writes back into
                    // the button's properties.
                    var multiBinding = new MultiBinding {
                        Converter = global::Sytazo.GurnetUi.Converters.MultiObjectConverters.FirstUsableObject,
                        Mode = BindingMode.OneWay,
                    };
                    // The child bindings are added in the order of paths, which is the order in
                    // which the converter receives their values.
                    foreach (var path in paths) {
                        // TemplatedParent makes a path such as HoverFill resolve on the
                        // IconToggleButton; without it the binding would look the path up on the
                        // part's DataContext instead.
                        multiBinding.Bindings.Add(new Binding(path, BindingMode.OneWay) {
                            RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                        });
                    }
                    // Each call returns a new MultiBinding, so no binding instance is shared
                    // between setters or between states.
                    return multiBinding;
                }

                // The setters are added in argument order, so if the same property appears twice
                // the later setter is the one that takes effect.
                Style StateStyle(Selector selector, params Setter[] setters) {
                    // Likewise every call makes a separate Style, one per state and part, each
                    // added to the theme as its own nested style.
                    var style = new Style { Selector = selector };
                    foreach (var setter in setters) {
                        style.Add(setter);
                    }
                    return style;
                }

                var contentType = typeof(global::Avalonia.Controls.Presenters.ContentPresenter);
                // The image part is a Path shape, so the state styles can swap its geometry
                // through Data as well as its Fill; Part selects with OfType, which matches the
                // exact type, so a part whose type merely derives from Path, Border or
                // ContentPresenter is not styled.
                var imageType = typeof(global::Avalonia.Controls.Shapes.Path);
                var rootType = typeof(global::Avalonia.Controls.Border);

                // The theme's base setters come first; the state styles added below override them
                // only for the template parts they select.
                var theme = new ControlTheme {
                    TargetType = typeof(global::Sytazo.GurnetUi.Controls.IconToggleButton),
                };
                // Setting the focus adorner to null means keyboard focus draws no adorner on this
                // control.
                theme.Add((global::Avalonia.Styling.SetterBase)(new global::Avalonia.Styling.Setter {
                            Property = global::Avalonia.Controls.Control.FocusAdornerProperty,
                            Value = default(object),
                        }));
                // Layout rounding snaps the control's size and position to whole device pixels.
                theme.Add((global::Avalonia.Styling.SetterBase)(new global::Avalonia.Styling.Setter {
                            Property = global::Avalonia.Layout.Layoutable.UseLayoutRoundingProperty,
                            Value = true,
                        }));
                // Together with the horizontal setter below, this centres the content inside the
                // button unless a user of the control sets other alignments, since local values
                // take precedence over theme setters.
                theme.Add((global::Avalonia.Styling.SetterBase)(new global::Avalonia.Styling.Setter {
                            Property = global::Avalonia.Controls.ContentControl.VerticalContentAlignmentProperty,
                            Value = global::Avalonia.Layout.VerticalAlignment.Center,
                        }));
                theme.Add((global::Avalonia.Styling.SetterBase)(new global::Avalonia.Styling.Setter {
                            Property = global::Avalonia.Controls.ContentControl.HorizontalContentAlignmentProperty,
                            Value = global::Avalonia.Layout.HorizontalAlignment.Center,
                        }));
                theme.Add((global::Avalonia.Styling.SetterBase)(new global::Avalonia.Styling.Setter {
                            Property = global::Sytazo.GurnetUi.Controls.ImageToggleButtonBase.LayoutProperty,
                            Value = global::Sytazo.GurnetUi.Controls.ImageButtonLayout.ImageUnderContent,
                        }));
                // Stretch.Fill scales the path to exactly the image width and height without
                // keeping its aspect ratio; for example Width 40 and Height 20, passed through the
                // bindings below, draw a square icon geometry 40 wide and 20 high.
                theme.Add((global::Avalonia.Styling.SetterBase)(new global::Avalonia.Styling.Setter {
                            Property = global::Sytazo.GurnetUi.Controls.ImageToggleButtonBase.ImageStretchProperty,
                            Value = global::Avalonia.Media.Stretch.Fill,
                        }));
                // The image size follows the button's own Width and Height; if those are unset
                // (NaN) the image size binds to NaN as well.
                theme.Add((global::Avalonia.Styling.SetterBase)(new global::Avalonia.Styling.Setter {
                            // Self here is the IconToggleButton the theme is applied to, because
                            // this setter targets the button itself and not a template part.
                            Property = global::Sytazo.GurnetUi.Controls.ImageToggleButtonBase.ImageWidthProperty,
                            Value = new Binding("Width") {
                                RelativeSource = new RelativeSource(RelativeSourceMode.Self),
                            },
                        }));
                theme.Add((global::Avalonia.Styling.SetterBase)(new global::Avalonia.Styling.Setter {
                            Property = global::Sytazo.GurnetUi.Controls.ImageToggleButtonBase.ImageHeightProperty,
                            Value = new Binding("Height") {
                                RelativeSource = new RelativeSource(RelativeSourceMode.Self),
                            },
                        }));
                // This fill and the foreground come from dynamic resources, so they follow theme
                // changes at runtime; the background below is a fixed brush and does not.
                theme.Add((global::Avalonia.Styling.SetterBase)(new global::Avalonia.Styling.Setter {
                            // Every Fill chain in the state styles ends with Fill, so this
                            // resource is the icon fill in each state whose own fill properties
                            // are unset.
                            Property = global::Sytazo.GurnetUi.Controls.IconToggleButton.FillProperty,
                            Value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("brush-icon-gray-primary"),
                        }));
                // Likewise every Foreground chain ends with Foreground, making this the content
                // foreground whenever no state-specific foreground is set.
                theme.Add((global::Avalonia.Styling.SetterBase)(new global::Avalonia.Styling.Setter {
                            Property = global::Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty,
                            Value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("brush-text-gray-primary"),
                        }));
                // Background ends every root background chain, so this brush is what the state
                // styles give the Border whenever a state's own background properties are unset.
                theme.Add((global::Avalonia.Styling.SetterBase)(new global::Avalonia.Styling.Setter {
                            Property = global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty,
                            Value = new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(0xFFFFFF),
                        }));
                theme.Add((global::Avalonia.Styling.SetterBase)(new global::Avalonia.Styling.Setter {
                            Property = global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty,
                            Value = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate {
                                // The template content is built lazily through Build_10 each time
                                // the template is applied, using the same service provider as this
                                // theme.
                                Content = global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<global::Avalonia.Controls.Control>((nint)(delegate*<global::System.IServiceProvider, object>)&Build_10, serviceProvider),
                            },
                        }));

                // Enabled, pointer over
                theme.Add(StateStyle(Part(Selectors.Class(Enabled(), ":pointerover"), contentType, "PART_Content"),
                    new Setter(global::Avalonia.Controls.Presenters.ContentPresenter.ForegroundProperty,
                        FirstUsable("HoverForeground", "Foreground"))));
                // With HoverData unset the Data chain falls back to Data, so the icon keeps its
                // normal geometry on hover and only its fill may change.
                theme.Add(StateStyle(Part(Selectors.Class(Enabled(), ":pointerover"), imageType, "PART_Image"),
                    new Setter(global::Avalonia.Controls.Shapes.Path.DataProperty,
                        FirstUsable("HoverData", "Data")),
                    new Setter(global::Avalonia.Controls.Shapes.Shape.FillProperty,
                        FirstUsable("HoverFill", "Fill"))));
                // These hover styles match checked buttons too; for a checked button under the
                // pointer the checked-hover styles added later replace these values.
                theme.Add(StateStyle(Part(Selectors.Class(Enabled(), ":pointerover"), rootType, "PART_TemplateRoot"),
                    new Setter(global::Avalonia.Controls.Border.BackgroundProperty,
                        FirstUsable("HoverBackground", "Background")),
                    new Setter(global::Avalonia.Controls.Border.BorderBrushProperty,
                        FirstUsable("HoverBorderBrush", "BorderBrush"))));

                // Enabled, pressed
                theme.Add(StateStyle(Part(Selectors.Class(Enabled(), ":pressed"), contentType, "PART_Content"),
                    new Setter(global::Avalonia.Controls.Presenters.ContentPresenter.ForegroundProperty,
                        FirstUsable("PressedForeground", "HoverForeground", "Foreground"))));
                // The pressed chains pass through the hover values: with PressedFill unset and
                // HoverFill set, pressing keeps the hover fill instead of dropping back to Fill.
                theme.Add(StateStyle(Part(Selectors.Class(Enabled(), ":pressed"), imageType, "PART_Image"),
                    new Setter(global::Avalonia.Controls.Shapes.Path.DataProperty,
                        FirstUsable("PressedData", "HoverData", "Data")),
                    new Setter(global::Avalonia.Controls.Shapes.Shape.FillProperty,
                        FirstUsable("PressedFill", "HoverFill", "Fill"))));
                // The pressed styles come after the hover ones, so a button that is both under the
                // pointer and pressed takes the pressed values.
                theme.Add(StateStyle(Part(Selectors.Class(Enabled(), ":pressed"), rootType, "PART_TemplateRoot"),
                    new Setter(global::Avalonia.Controls.Border.BackgroundProperty,
                        FirstUsable("PressedBackground", "HoverBackground", "Background")),
                    new Setter(global::Avalonia.Controls.Border.BorderBrushProperty,
                        FirstUsable("PressedBorderBrush", "HoverBorderBrush", "BorderBrush"))));

                // Enabled, checked
                theme.Add(StateStyle(Part(Selectors.Class(Enabled(), ":checked"), contentType, "PART_Content"),
                    new Setter(global::Avalonia.Controls.Presenters.ContentPresenter.ForegroundProperty,
                        FirstUsable("CheckedForeground", "PressedForeground", "Foreground"))));
                // The checked chains skip the hover values and fall back to the pressed ones: with
                // CheckedFill unset and PressedFill set, a checked button at rest shows the
                // pressed fill.
                theme.Add(StateStyle(Part(Selectors.Class(Enabled(), ":checked"), imageType, "PART_Image"),
                    new Setter(global::Avalonia.Controls.Shapes.Path.DataProperty,
                        FirstUsable("CheckedData", "PressedData", "Data")),
                    new Setter(global::Avalonia.Controls.Shapes.Shape.FillProperty,
                        FirstUsable("CheckedFill", "PressedFill", "Fill"))));
                // Being added after the pressed styles, the checked ones win while a checked
                // button is pressed, so it shows its checked values and not its pressed ones.
                theme.Add(StateStyle(Part(Selectors.Class(Enabled(), ":checked"), rootType, "PART_TemplateRoot"),
                    new Setter(global::Avalonia.Controls.Border.BackgroundProperty,
                        FirstUsable("CheckedBackground", "PressedBackground", "Background")),
                    new Setter(global::Avalonia.Controls.Border.BorderBrushProperty,
                        FirstUsable("CheckedBorderBrush", "PressedBorderBrush", "BorderBrush"))));

                // Enabled, checked and pointer over
                theme.Add(StateStyle(Part(Selectors.Class(Selectors.Class(Enabled(), ":checked"), ":pointerover"), contentType, "PART_Content"),
                    new Setter(global::Avalonia.Controls.Presenters.ContentPresenter.ForegroundProperty,
                        FirstUsable("CheckedHoverForeground", "CheckedForeground", "PressedForeground", "Foreground"))));
                // Nesting two Class selectors requires both :checked and :pointerover at once;
                // with only CheckedFill set, the chain gives CheckedFill here too, so the icon
                // does not change on hover.
                theme.Add(StateStyle(Part(Selectors.Class(Selectors.Class(Enabled(), ":checked"), ":pointerover"), imageType, "PART_Image"),
                    new Setter(global::Avalonia.Controls.Shapes.Path.DataProperty,
                        FirstUsable("CheckedHoverData", "CheckedData", "PressedData", "Data")),
                    new Setter(global::Avalonia.Controls.Shapes.Shape.FillProperty,
                        FirstUsable("CheckedHoverFill", "CheckedFill", "PressedFill", "Fill"))));
                // No plain hover value is in these chains: with HoverBackground set but no checked
                // or pressed background, a checked button under the pointer gets Background, not
                // the hover background.
                theme.Add(StateStyle(Part(Selectors.Class(Selectors.Class(Enabled(), ":checked"), ":pointerover"), rootType, "PART_TemplateRoot"),
                    new Setter(global::Avalonia.Controls.Border.BackgroundProperty,
                        FirstUsable("CheckedHoverBackground", "CheckedBackground", "PressedBackground", "Background")),
                    new Setter(global::Avalonia.Controls.Border.BorderBrushProperty,
                        FirstUsable("CheckedHoverBorderBrush", "CheckedBorderBrush", "PressedBorderBrush", "BorderBrush"))));

                // Disabled
                theme.Add(StateStyle(Part(Selectors.Class(Selectors.Nesting(null), ":disabled"), contentType, "PART_Content"),
                    new Setter(global::Avalonia.Controls.Presenters.ContentPresenter.ForegroundProperty,
                        FirstUsable("DisabledForeground", "Foreground"))));
                // The disabled chains go straight from the Disabled values to the base property,
                // with no hover, pressed or checked values between them; these styles follow all
                // the enabled ones, so they win wherever both kinds match.
                theme.Add(StateStyle(Part(Selectors.Class(Selectors.Nesting(null), ":disabled"), imageType, "PART_Image"),
                    new Setter(global::Avalonia.Controls.Shapes.Path.DataProperty,
                        FirstUsable("DisabledData", "Data")),
                    new Setter(global::Avalonia.Controls.Shapes.Shape.FillProperty,
                        FirstUsable("DisabledFill", "Fill"))));
                // Opacity is bound directly to DisabledOpacity with no fallback chain, and because
                // it is set on the root Border it dims the Border together with everything it
                // contains.
                theme.Add(StateStyle(Part(Selectors.Class(Selectors.Nesting(null), ":disabled"), rootType, "PART_TemplateRoot"),
                    new Setter(global::Avalonia.Controls.Border.BackgroundProperty,
                        FirstUsable("DisabledBackground", "Background")),
                    new Setter(global::Avalonia.Controls.Border.BorderBrushProperty,
                        FirstUsable("DisabledBorderBrush", "BorderBrush")),
                    new Setter(global::Avalonia.Visual.OpacityProperty,
                        new Binding("DisabledOpacity") {
                            RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                        })));

                // Checked and disabled
                theme.Add(StateStyle(Part(Selectors.Class(Selectors.Class(Selectors.Nesting(null), ":checked"), ":disabled"), contentType, "PART_Content"),
                    new Setter(global::Avalonia.Controls.Presenters.ContentPresenter.ForegroundProperty,
                        FirstUsable("CheckedDisabledForeground", "DisabledForeground", "Foreground"))));
                // These come after the plain disabled styles and so override them for a checked
                // button; their chains skip the Checked values, so with only CheckedFill set a
                // disabled checked button shows DisabledFill or, failing that, Fill.
                theme.Add(StateStyle(Part(Selectors.Class(Selectors.Class(Selectors.Nesting(null), ":checked"), ":disabled"), imageType, "PART_Image"),
                    new Setter(global::Avalonia.Controls.Shapes.Path.DataProperty,
                        FirstUsable("CheckedDisabledData", "DisabledData", "Data")),
                    new Setter(global::Avalonia.Controls.Shapes.Shape.FillProperty,
                        FirstUsable("CheckedDisabledFill", "DisabledFill", "Fill"))));
                // A checked disabled button also matches the plain disabled style above, so both
                // styles bind Opacity to the same DisabledOpacity property.
                theme.Add(StateStyle(Part(Selectors.Class(Selectors.Class(Selectors.Nesting(null), ":checked"), ":disabled"), rootType, "PART_TemplateRoot"),
                    new Setter(global::Avalonia.Controls.Border.BackgroundProperty,
                        FirstUsable("CheckedDisabledBackground", "DisabledBackground", "Background")),
                    new Setter(global::Avalonia.Controls.Border.BorderBrushProperty,
                        FirstUsable("CheckedDisabledBorderBrush", "DisabledBorderBrush", "BorderBrush")),
                    new Setter(global::Avalonia.Visual.OpacityProperty,
                        new Binding("DisabledOpacity") {
                            RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                        })));

                // The order of theme.Add calls matters: when several state styles match at once,
                // the later one wins.
                return theme;
            }
        }
    }
}
