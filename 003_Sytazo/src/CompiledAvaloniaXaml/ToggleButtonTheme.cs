/*
 * Builds the control theme for Sytazo.GurnetUi.Controls.ToggleButton as one ControlTheme object.
 * It first sets base defaults: layout, alignment, dynamic brushes and a control template whose
 * content is produced through Build_2. It then adds nested styles that reach into the template's
 * Border named PART_TemplateRoot and ContentPresenter named PART_Content, one pair for each state
 * (pointer-over, pressed, checked, checked pointer-over, disabled, checked disabled). Each state
 * binds Background, BorderBrush or Foreground to a list of ToggleButton properties read through
 * the templated parent, and MultiObjectConverters.FirstUsableObject picks from that list. The
 * order in which the styles are added matters, because a style added later takes precedence when
 * several match.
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
using System;

namespace CompiledAvaloniaXaml
{
    public partial class AvaloniaResources
    {
        private partial class XamlClosure_15
        {
            /// <summary>
            /// Returns a fresh ControlTheme on every call, so themes are never shared between
            /// callers. The unsafe modifier is needed only because the template setter takes the
            /// address of Build_2 as a function pointer. The service provider e is passed on to the
            /// deferred template factory and not used otherwise.
            /// </summary>
            public static unsafe object Build_1(IServiceProvider? e)
            {
                // The theme holds the setters and nested styles added below, in the order they are
                // added, and is what the method returns.
                var theme = new ControlTheme();
                // Only controls of this exact ToggleButton type can use the theme. The
                // ToggleButton-specific properties set or bound below must exist on that type.
                theme.TargetType = typeof(global::Sytazo.GurnetUi.Controls.ToggleButton);
                // A null adorner means no separate focus visual is drawn; focus has to show
                // through the state styles, if at all.
                theme.Add(new Setter
                {
                    Property = Control.FocusAdornerProperty,
                    Value = null
                });
                // Layout rounding snaps sizes and positions to whole device pixels, which keeps
                // thin borders crisp.
                theme.Add(new Setter
                {
                    Property = Layoutable.UseLayoutRoundingProperty,
                    Value = true
                });
                // Centres the content vertically inside the presenter by default; a local value on
                // the control still overrides it.
                theme.Add(new Setter
                {
                    Property = ContentControl.VerticalContentAlignmentProperty,
                    Value = VerticalAlignment.Center
                });
                // Centres the content horizontally, matching the vertical default, so the content
                // sits in the middle of the button.
                theme.Add(new Setter
                {
                    Property = ContentControl.HorizontalContentAlignmentProperty,
                    Value = HorizontalAlignment.Center
                });
                // A DynamicResourceExtension looks its key up in the resource tree at runtime and
                // follows later changes, so swapping the resource (for example on a theme switch)
                // recolours live buttons. If the key is not found, the property keeps no value
                // from this setter.
                theme.Add(new Setter
                {
                    Property = TemplatedControl.ForegroundProperty,
                    Value = new DynamicResourceExtension("brush-text-white")
                });
                // Background is the last value in every background list below, so this brand brush
                // is what the state styles end up with when none of the state-specific backgrounds
                // is used.
                theme.Add(new Setter
                {
                    Property = TemplatedControl.BackgroundProperty,
                    Value = new DynamicResourceExtension("brush-brand-normal")
                });
                // HoverBackground gets a default here, so the pointer-over list (HoverBackground,
                // Background) starts with a brush even when the caller sets nothing.
                theme.Add(new Setter
                {
                    Property = global::Sytazo.GurnetUi.Controls.ToggleButton.HoverBackgroundProperty,
                    Value = new DynamicResourceExtension("brush-brand-hover")
                });
                // PressedBackground also gets a default, and it comes first in the pressed list
                // and third in the checked pointer-over list.
                theme.Add(new Setter
                {
                    Property = global::Sytazo.GurnetUi.Controls.ToggleButton.PressedBackgroundProperty,
                    Value = new DynamicResourceExtension("brush-brand-pressed")
                });
                // The template is not built here. DeferredTransformationFactoryV3 receives the
                // address of Build_2 together with e and is used to create the template content
                // each time the template is applied to a control. The state styles expect that
                // content to contain a Border named PART_TemplateRoot and a ContentPresenter named
                // PART_Content; if either name is missing, the styles that target it match
                // nothing.
                theme.Add(new Setter
                {
                    Property = TemplatedControl.TemplateProperty,
                    Value = new ControlTemplate
                    {
                        Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((IntPtr)(delegate*<IServiceProvider, object>)&Build_2, e)
                    }
                });
                {
                    // Reading the selector from the inside out: Nesting(null) is the ToggleButton
                    // the theme is applied to; PropertyEquals limits it to IsEnabled true; Class
                    // adds the :pointerover pseudo-class; Template steps into its template; OfType
                    // and Name pick the ContentPresenter called PART_Content. Because IsEnabled
                    // must be true, this style never applies to a disabled button.
                    var pointerOverContentStyle = new Style { Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.PropertyEquals(Selectors.Nesting(null), InputElement.IsEnabledProperty, true), ":pointerover")), typeof(ContentPresenter)), "PART_Content") };
                    // The converter receives the hover foreground value first and Foreground
                    // second, one entry for each binding in order. OneWay means values flow only
                    // from the ToggleButton to the presenter.
                    pointerOverContentStyle.Add(new Setter
                    {
                        Property = ContentPresenter.ForegroundProperty,
                        Value = new MultiBinding
                        {
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                            Bindings = {
                                new Binding
                                {
                                    // TemplatedParent points the binding at the ToggleButton that
                                    // owns the template. Paths are plain strings resolved at
                                    // runtime, so renaming a ToggleButton property breaks the
                                    // binding without a build error.
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "HoverForeground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "Foreground"
                                }
                            }
                        }
                    });
                    // Added as a child of the theme, so the style applies only inside controls
                    // that use this theme.
                    theme.Add(pointerOverContentStyle);
                }
                {
                    // Same selector chain as the content style above, but it ends at the Border
                    // named PART_TemplateRoot, so background and border brush change on hover
                    // while the button is enabled.
                    var pointerOverBorderStyle = new Style { Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.PropertyEquals(Selectors.Nesting(null), InputElement.IsEnabledProperty, true), ":pointerover")), typeof(Border)), "PART_TemplateRoot") };
                    // With the defaults above, an enabled hovered button that has no local
                    // HoverBackground gets brush-brand-hover as the first value handed to the
                    // converter.
                    pointerOverBorderStyle.Add(new Setter
                    {
                        Property = Border.BackgroundProperty,
                        Value = new MultiBinding
                        {
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                            Bindings = {
                                new Binding
                                {
                                    // Each entry in a Bindings list is one input to the converter;
                                    // adding or removing an entry changes what the converter is
                                    // given.
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "HoverBackground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "Background"
                                }
                            }
                        }
                    });
                    // The border brush follows the same pattern as the background:
                    // HoverBorderBrush first, then BorderBrush.
                    pointerOverBorderStyle.Add(new Setter
                    {
                        Property = Border.BorderBrushProperty,
                        Value = new MultiBinding
                        {
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                            Bindings = {
                                new Binding
                                {
                                    // HoverBorderBrush gets no default from this theme, so this
                                    // binding yields a value only if the ToggleButton or another
                                    // style sets it.
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "HoverBorderBrush"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "BorderBrush"
                                }
                            }
                        }
                    });
                    // Added after both pointer-over styles, so the pressed styles that follow take
                    // precedence while the pointer is held down on the button.
                    theme.Add(pointerOverBorderStyle);
                }
                {
                    // The :pressed pseudo-class is set while the button is held down. Since the
                    // pointer is normally still over the button at that point, the pointer-over
                    // styles also match; this later style then wins.
                    var pressedContentStyle = new Style { Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.PropertyEquals(Selectors.Nesting(null), InputElement.IsEnabledProperty, true), ":pressed")), typeof(ContentPresenter)), "PART_Content") };
                    // The pressed foreground list has three levels: PressedForeground, then
                    // HoverForeground, then Foreground, passed to the converter in that order.
                    pressedContentStyle.Add(new Setter
                    {
                        Property = ContentPresenter.ForegroundProperty,
                        Value = new MultiBinding
                        {
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                            Bindings = {
                                new Binding
                                {
                                    // First entry of the pressed foreground list; the next two
                                    // entries are the hover foreground and the plain foreground.
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "PressedForeground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "HoverForeground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "Foreground"
                                }
                            }
                        }
                    });
                    // Added after the pointer-over styles so it overrides them whenever both
                    // match.
                    theme.Add(pressedContentStyle);
                }
                {
                    // Targets the template's Border while the enabled button is pressed.
                    var pressedBorderStyle = new Style { Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.PropertyEquals(Selectors.Nesting(null), InputElement.IsEnabledProperty, true), ":pressed")), typeof(Border)), "PART_TemplateRoot") };
                    pressedBorderStyle.Add(new Setter
                    {
                        Property = Border.BackgroundProperty,
                        Value = new MultiBinding
                        {
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                            Bindings = {
                                new Binding
                                {
                                    // PressedBackground has a default (brush-brand-pressed), so on
                                    // an unstyled button the converter's first pressed input is
                                    // that brush. Next come HoverBackground, then Background.
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "PressedBackground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "HoverBackground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "Background"
                                }
                            }
                        }
                    });
                    // The border brush list mirrors the background list: PressedBorderBrush,
                    // HoverBorderBrush, BorderBrush.
                    pressedBorderStyle.Add(new Setter
                    {
                        Property = Border.BorderBrushProperty,
                        Value = new MultiBinding
                        {
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                            Bindings = {
                                new Binding
                                {
                                    // None of the three border brush properties gets a default
                                    // from this theme, so all of them depend on values set
                                    // elsewhere.
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "PressedBorderBrush"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "HoverBorderBrush"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "BorderBrush"
                                }
                            }
                        }
                    });
                    // Closes the pressed pair. The checked styles are added next, so they take
                    // precedence over the pressed and pointer-over styles for the same property.
                    theme.Add(pressedBorderStyle);
                }
                {
                    // This selector uses only :checked and has no IsEnabled condition, so it also
                    // matches a disabled checked button. In that case the checked-disabled style
                    // added later wins.
                    var checkedContentStyle = new Style { Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Nesting(null), ":checked")), typeof(ContentPresenter)), "PART_Content") };
                    // The checked foreground list is CheckedForeground, then PressedForeground,
                    // then Foreground; HoverForeground is not part of it.
                    checkedContentStyle.Add(new Setter
                    {
                        Property = ContentPresenter.ForegroundProperty,
                        Value = new MultiBinding
                        {
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                            Bindings = {
                                new Binding
                                {
                                    // Leads the checked content list. A checked button that is
                                    // hovered or pressed still matches this style, so its
                                    // foreground comes from this list unless the checked
                                    // pointer-over style, added later, also matches.
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "CheckedForeground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "PressedForeground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "Foreground"
                                }
                            }
                        }
                    });
                    // Added after the pressed styles, so on a checked button the foreground comes
                    // from this list even while it is pressed.
                    theme.Add(checkedContentStyle);
                }
                {
                    // Unlike the checked content style, this border selector requires IsEnabled
                    // true. A disabled checked button therefore gets its border values from the
                    // disabled styles instead.
                    var checkedBorderStyle = new Style { Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.PropertyEquals(Selectors.Nesting(null), InputElement.IsEnabledProperty, true), ":checked")), typeof(Border)), "PART_TemplateRoot") };
                    // Worked case: a checked, enabled, idle button with only the theme defaults
                    // gives the converter CheckedBackground (no theme default), then
                    // brush-brand-pressed, then brush-brand-normal.
                    checkedBorderStyle.Add(new Setter
                    {
                        Property = Border.BackgroundProperty,
                        Value = new MultiBinding
                        {
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                            Bindings = {
                                new Binding
                                {
                                    // CheckedBackground leads the checked background list;
                                    // PressedBackground and Background follow.
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "CheckedBackground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "PressedBackground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "Background"
                                }
                            }
                        }
                    });
                    // Border brush for the checked state, using the same three-level order as the
                    // background.
                    checkedBorderStyle.Add(new Setter
                    {
                        Property = Border.BorderBrushProperty,
                        Value = new MultiBinding
                        {
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                            Bindings = {
                                new Binding
                                {
                                    // Leads the checked border brush list; the next entries are
                                    // PressedBorderBrush and BorderBrush.
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "CheckedBorderBrush"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "PressedBorderBrush"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "BorderBrush"
                                }
                            }
                        }
                    });
                    // Added before the checked pointer-over pair, which overrides it while the
                    // pointer is over a checked button.
                    theme.Add(checkedBorderStyle);
                }
                {
                    // Chains two Class calls, so the button must be enabled, checked and under the
                    // pointer all at once. Such a button also matches the pointer-over and checked
                    // styles; this one is added later and takes precedence.
                    var checkedPointerOverContentStyle = new Style { Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Class(Selectors.PropertyEquals(Selectors.Nesting(null), InputElement.IsEnabledProperty, true), ":checked"), ":pointerover")), typeof(ContentPresenter)), "PART_Content") };
                    // Four inputs are handed to the converter here, in order:
                    // CheckedHoverForeground, CheckedForeground, PressedForeground, Foreground.
                    checkedPointerOverContentStyle.Add(new Setter
                    {
                        Property = ContentPresenter.ForegroundProperty,
                        Value = new MultiBinding
                        {
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                            Bindings = {
                                new Binding
                                {
                                    // CheckedHoverForeground has no default in this theme; when it
                                    // is unset, the converter still receives the other three
                                    // values in the order listed.
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "CheckedHoverForeground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "CheckedForeground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "PressedForeground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "Foreground"
                                }
                            }
                        }
                    });
                    // Placed after the plain checked content style so it overrides that style for
                    // the same presenter while hovered.
                    theme.Add(checkedPointerOverContentStyle);
                }
                {
                    // The Border counterpart of the selector above; it matches only an enabled,
                    // checked, hovered button.
                    var checkedPointerOverBorderStyle = new Style { Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Class(Selectors.PropertyEquals(Selectors.Nesting(null), InputElement.IsEnabledProperty, true), ":checked"), ":pointerover")), typeof(Border)), "PART_TemplateRoot") };
                    // Worked case with only the theme defaults: the converter receives
                    // CheckedHoverBackground (unset), CheckedBackground (unset),
                    // brush-brand-pressed and brush-brand-normal, in that order.
                    checkedPointerOverBorderStyle.Add(new Setter
                    {
                        Property = Border.BackgroundProperty,
                        Value = new MultiBinding
                        {
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                            Bindings = {
                                new Binding
                                {
                                    // Leads the four-level checked hover background list.
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "CheckedHoverBackground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "CheckedBackground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "PressedBackground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "Background"
                                }
                            }
                        }
                    });
                    // The border brush uses the same four-level order as the background in this
                    // state.
                    checkedPointerOverBorderStyle.Add(new Setter
                    {
                        Property = Border.BorderBrushProperty,
                        Value = new MultiBinding
                        {
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                            Bindings = {
                                new Binding
                                {
                                    // CheckedHoverBorderBrush comes first; CheckedBorderBrush,
                                    // PressedBorderBrush and BorderBrush follow.
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "CheckedHoverBorderBrush"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "CheckedBorderBrush"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "PressedBorderBrush"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "BorderBrush"
                                }
                            }
                        }
                    });
                    // Added after every enabled-state style. The disabled styles come next and
                    // take precedence for the properties they set.
                    theme.Add(checkedPointerOverBorderStyle);
                }
                {
                    // :disabled is set when the button is not effectively enabled. The
                    // pointer-over, pressed and checked border styles all require IsEnabled true,
                    // so they do not compete with this one.
                    var disabledContentStyle = new Style { Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Nesting(null), ":disabled")), typeof(ContentPresenter)), "PART_Content") };
                    // The disabled foreground list has two levels: DisabledForeground, then
                    // Foreground.
                    disabledContentStyle.Add(new Setter
                    {
                        Property = ContentPresenter.ForegroundProperty,
                        Value = new MultiBinding
                        {
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                            Bindings = {
                                new Binding
                                {
                                    // DisabledForeground gets no default from this theme.
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "DisabledForeground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "Foreground"
                                }
                            }
                        }
                    });
                    // Added after the checked content style, which has no IsEnabled condition. For
                    // a disabled checked button both match; this one wins unless the
                    // checked-disabled style, added later, also matches.
                    theme.Add(disabledContentStyle);
                }
                {
                    // Targets the template's Border while the button is disabled, whether or not
                    // it is checked.
                    var disabledBorderStyle = new Style { Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Nesting(null), ":disabled")), typeof(Border)), "PART_TemplateRoot") };
                    // The background list is DisabledBackground, then Background. With theme
                    // defaults alone, the converter receives an unset DisabledBackground followed
                    // by brush-brand-normal.
                    disabledBorderStyle.Add(new Setter
                    {
                        Property = Border.BackgroundProperty,
                        Value = new MultiBinding
                        {
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                            Bindings = {
                                new Binding
                                {
                                    // First input of the disabled background list.
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "DisabledBackground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "Background"
                                }
                            }
                        }
                    });
                    // Border brush for the disabled state: DisabledBorderBrush, then BorderBrush.
                    disabledBorderStyle.Add(new Setter
                    {
                        Property = Border.BorderBrushProperty,
                        Value = new MultiBinding
                        {
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                            Bindings = {
                                new Binding
                                {
                                    // DisabledBorderBrush has no default in this theme.
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "DisabledBorderBrush"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "BorderBrush"
                                }
                            }
                        }
                    });
                    // Opacity comes from a single binding with no converter, so the Border takes
                    // DisabledOpacity directly. The setter sits on the Border, so only the Border
                    // and whatever the template places inside it are affected.
                    disabledBorderStyle.Add(new Setter
                    {
                        Property = Avalonia.Visual.OpacityProperty,
                        Value = new Binding
                        {
                            Path = "DisabledOpacity", RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
                        }
                    });
                    // Added before the checked-disabled pair, which overrides it for a button that
                    // is both checked and disabled.
                    theme.Add(disabledBorderStyle);
                }
                {
                    // Requires both :checked and :disabled and has no IsEnabled condition. This
                    // style is added last among the content styles, so for a disabled checked
                    // button it overrides both the checked and disabled content styles.
                    var checkedDisabledContentStyle = new Style { Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Class(Selectors.Nesting(null), ":checked"), ":disabled")), typeof(ContentPresenter)), "PART_Content") };
                    // Three inputs in order: CheckedDisabledForeground, DisabledForeground,
                    // Foreground.
                    checkedDisabledContentStyle.Add(new Setter
                    {
                        Property = ContentPresenter.ForegroundProperty,
                        Value = new MultiBinding
                        {
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                            Bindings = {
                                new Binding
                                {
                                    // Leads the list; when unset, the converter still receives the
                                    // disabled foreground and the plain foreground after it.
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "CheckedDisabledForeground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "DisabledForeground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "Foreground"
                                }
                            }
                        }
                    });
                    // Last content style added, so nothing later in this theme overrides it.
                    theme.Add(checkedDisabledContentStyle);
                }
                {
                    // The Border counterpart, matching a button that is both checked and disabled.
                    var checkedDisabledBorderStyle = new Style { Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Class(Selectors.Nesting(null), ":checked"), ":disabled")), typeof(Border)), "PART_TemplateRoot") };
                    // The background list is CheckedDisabledBackground, DisabledBackground,
                    // Background; none of the checked values from the enabled state appear in it.
                    checkedDisabledBorderStyle.Add(new Setter
                    {
                        Property = Border.BackgroundProperty,
                        Value = new MultiBinding
                        {
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                            Bindings = {
                                new Binding
                                {
                                    // First input of the checked-disabled background list.
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "CheckedDisabledBackground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "DisabledBackground"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "Background"
                                }
                            }
                        }
                    });
                    // Border brush uses the same three-level order: CheckedDisabledBorderBrush,
                    // DisabledBorderBrush, BorderBrush.
                    checkedDisabledBorderStyle.Add(new Setter
                    {
                        Property = Border.BorderBrushProperty,
                        Value = new MultiBinding
                        {
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                            Bindings = {
                                new Binding
                                {
                                    // CheckedDisabledBorderBrush has no default in this theme.
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "CheckedDisabledBorderBrush"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "DisabledBorderBrush"
                                },
                                new Binding
                                {
                                    Mode = BindingMode.OneWay, RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Path = "BorderBrush"
                                }
                            }
                        }
                    });
                    // Repeats the DisabledOpacity binding from the disabled border style, so a
                    // checked disabled button gets the same Border opacity whichever of the two
                    // styles wins.
                    checkedDisabledBorderStyle.Add(new Setter
                    {
                        Property = Avalonia.Visual.OpacityProperty,
                        Value = new Binding
                        {
                            Path = "DisabledOpacity", RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
                        }
                    });
                    // Added last, so its setters win over every earlier style that targets the
                    // same Border and property.
                    theme.Add(checkedDisabledBorderStyle);
                }
                // The returned theme carries the base setters, the deferred template and the state
                // styles in the order they were added, which sets their precedence.
                return theme;
            }
        }
    }
}
