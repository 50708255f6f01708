/*
 * Builds the Avalonia control theme for the IconRadioButton as an object graph. The theme has base
 * setters for layout, image sizing, icon fill, text and background brushes, and a control
 * template. It also has nested styles that restyle three named template parts for the
 * pointer-over, pressed, checked, checked-and-hovered, disabled and checked-and-disabled states.
 * Each nested style reaches into the template and sets a part's brush, geometry or opacity from a
 * MultiBinding made by the local FirstUsable helper. That binding reads a chain of the templated
 * parent's properties, with state-specific names listed first and the plain property last. The
 * file declares only this one builder, so it is used by calling BuildIconRadioButtonTheme and
 * applying the ControlTheme it returns.
 */
#pragma warning disable 1591

using System;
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

namespace CompiledAvaloniaXaml
{
    public partial class BaseAccentResources
    {
        private partial class XamlClosure_6
        {
            /// <summary>
            /// The method is marked unsafe because the template content is passed as a function
            /// pointer taken with the address-of operator on Build_16. The serviceProvider argument
            /// is used only to hand that deferred template factory its context. It returns object
            /// so callers get the ControlTheme without a typed dependency.
            /// </summary>
            public static unsafe object BuildIconRadioButtonTheme(IServiceProvider serviceProvider)
            {
                // The base setters apply to every IconRadioButton using this theme, in any state.
                // FocusAdorner is set to null, so no focus adorner template comes from the theme.
                // ImageWidth and ImageHeight bind to the control's own Width and Height through a
                // Self relative source, so the image follows whatever size is set on the control;
                // Avalonia's Width and Height default to NaN when unset, and that value flows
                // through as well. Fill and Foreground use DynamicResourceExtension, so the brush
                // is looked up by key at runtime and follows changes to that resource. The
                // Template setter does not build the template's content here; it wraps Build_16 in
                // a deferred factory that produces it later.
                var theme = new ControlTheme
                {
                    TargetType = typeof(global::Sytazo.GurnetUi.Controls.IconRadioButton),
                    Setters =
                    {
                        new Setter(Control.FocusAdornerProperty, null),
                        new Setter(Layoutable.UseLayoutRoundingProperty, true),
                        new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                        new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                        new Setter(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.LayoutProperty, global::Sytazo.GurnetUi.Controls.ImageButtonLayout.ImageUnderContent),
                        new Setter(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.ImageStretchProperty, Stretch.Fill),
                        new Setter(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.ImageWidthProperty, new Binding
                        {
                            Path = "Width",
                            RelativeSource = new RelativeSource(RelativeSourceMode.Self),
                        }),
                        new Setter(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.ImageHeightProperty, new Binding
                        {
                            Path = "Height",
                            RelativeSource = new RelativeSource(RelativeSourceMode.Self),
                        }),
                        new Setter(global::Sytazo.GurnetUi.Controls.IconRadioButton.FillProperty, new DynamicResourceExtension("brush-icon-gray-primary")),
                        new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("brush-text-gray-primary")),
                        new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(16777215u)),
                        new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                        {
                            Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((nint)(delegate*<IServiceProvider, object>)&Build_16, serviceProvider),
                        }),
                    },
                    Children =
                    {
                        new Style
                        {
                            // Each selector starts from Nesting, which means the IconRadioButton
                            // the theme targets. It then filters on state, moves into the
                            // control's template with Template(), and picks one part by type and
                            // name: ContentPresenter PART_Content, Path PART_Image or Border
                            // PART_TemplateRoot. The enabled-state styles all require IsEnabled
                            // equal to true, so they stop matching once the control is disabled;
                            // the two disabled groups use only the :disabled class. Avalonia gives
                            // later styles priority when several match the same property. Because
                            // the checked-and-pointerover group and the checked-and-disabled group
                            // come after the single-state groups, their values win when both
                            // states hold. For example, a checked, hovered button reads
                            // CheckedHoverForeground, then CheckedForeground, PressedForeground
                            // and Foreground. The disabled Border setters also bind Opacity to the
                            // templated parent's DisabledOpacity.
                            Selector = Selectors.Nesting(null).PropertyEquals(InputElement.IsEnabledProperty, true).Class(":pointerover").Template().OfType(typeof(ContentPresenter)).Name("PART_Content"),
                            Setters =
                            {
                                new Setter(ContentPresenter.ForegroundProperty, FirstUsable("HoverForeground", "Foreground")),
                            },
                        },
                        new Style
                        {
                            Selector = Selectors.Nesting(null).PropertyEquals(InputElement.IsEnabledProperty, true).Class(":pointerover").Template().OfType(typeof(Path)).Name("PART_Image"),
                            Setters =
                            {
                                new Setter(Path.DataProperty, FirstUsable("HoverData", "Data")),
                                new Setter(Shape.FillProperty, FirstUsable("HoverFill", "Fill")),
                            },
                        },
                        new Style
                        {
                            Selector = Selectors.Nesting(null).PropertyEquals(InputElement.IsEnabledProperty, true).Class(":pointerover").Template().OfType(typeof(Border)).Name("PART_TemplateRoot"),
                            Setters =
                            {
                                new Setter(Border.BackgroundProperty, FirstUsable("HoverBackground", "Background")),
                                new Setter(Border.BorderBrushProperty, FirstUsable("HoverBorderBrush", "BorderBrush")),
                            },
                        },
                        new Style
                        {
                            Selector = Selectors.Nesting(null).PropertyEquals(InputElement.IsEnabledProperty, true).Class(":pressed").Template().OfType(typeof(ContentPresenter)).Name("PART_Content"),
                            Setters =
                            {
                                new Setter(ContentPresenter.ForegroundProperty, FirstUsable("PressedForeground", "HoverForeground", "Foreground")),
                            },
                        },
                        new Style
                        {
                            Selector = Selectors.Nesting(null).PropertyEquals(InputElement.IsEnabledProperty, true).Class(":pressed").Template().OfType(typeof(Path)).Name("PART_Image"),
                            Setters =
                            {
                                new Setter(Path.DataProperty, FirstUsable("PressedData", "HoverData", "Data")),
                                new Setter(Shape.FillProperty, FirstUsable("PressedFill", "HoverFill", "Fill")),
                            },
                        },
                        new Style
                        {
                            Selector = Selectors.Nesting(null).PropertyEquals(InputElement.IsEnabledProperty, true).Class(":pressed").Template().OfType(typeof(Border)).Name("PART_TemplateRoot"),
                            Setters =
                            {
                                new Setter(Border.BackgroundProperty, FirstUsable("PressedBackground", "HoverBackground", "Background")),
                                new Setter(Border.BorderBrushProperty, FirstUsable("PressedBorderBrush", "HoverBorderBrush", "BorderBrush")),
                            },
                        },
                        new Style
                        {
                            Selector = Selectors.Nesting(null).PropertyEquals(InputElement.IsEnabledProperty, true).Class(":checked").Template().OfType(typeof(ContentPresenter)).Name("PART_Content"),
                            Setters =
                            {
                                new Setter(ContentPresenter.ForegroundProperty, FirstUsable("CheckedForeground", "PressedForeground", "Foreground")),
                            },
                        },
                        new Style
                        {
                            Selector = Selectors.Nesting(null).PropertyEquals(InputElement.IsEnabledProperty, true).Class(":checked").Template().OfType(typeof(Path)).Name("PART_Image"),
                            Setters =
                            {
                                new Setter(Path.DataProperty, FirstUsable("CheckedData", "PressedData", "Data")),
                                new Setter(Shape.FillProperty, FirstUsable("CheckedFill", "PressedFill", "Fill")),
                            },
                        },
                        new Style
                        {
                            Selector = Selectors.Nesting(null).PropertyEquals(InputElement.IsEnabledProperty, true).Class(":checked").Template().OfType(typeof(Border)).Name("PART_TemplateRoot"),
                            Setters =
                            {
                                new Setter(Border.BackgroundProperty, FirstUsable("CheckedBackground", "PressedBackground", "Background")),
                                new Setter(Border.BorderBrushProperty, FirstUsable("CheckedBorderBrush", "PressedBorderBrush", "BorderBrush")),
                            },
                        },
                        new Style
                        {
                            Selector = Selectors.Nesting(null).PropertyEquals(InputElement.IsEnabledProperty, true).Class(":checked").Class(":pointerover").Template().OfType(typeof(ContentPresenter)).Name("PART_Content"),
                            Setters =
                            {
                                new Setter(ContentPresenter.ForegroundProperty, FirstUsable("CheckedHoverForeground", "CheckedForeground", "PressedForeground", "Foreground")),
                            },
                        },
                        new Style
                        {
                            Selector = Selectors.Nesting(null).PropertyEquals(InputElement.IsEnabledProperty, true).Class(":checked").Class(":pointerover").Template().OfType(typeof(Path)).Name("PART_Image"),
                            Setters =
                            {
                                new Setter(Path.DataProperty, FirstUsable("CheckedHoverData", "CheckedData", "PressedData", "Data")),
                                new Setter(Shape.FillProperty, FirstUsable("CheckedHoverFill", "CheckedFill", "PressedFill", "Fill")),
                            },
                        },
                        new Style
                        {
                            Selector = Selectors.Nesting(null).PropertyEquals(InputElement.IsEnabledProperty, true).Class(":checked").Class(":pointerover").Template().OfType(typeof(Border)).Name("PART_TemplateRoot"),
                            Setters =
                            {
                                new Setter(Border.BackgroundProperty, FirstUsable("CheckedHoverBackground", "CheckedBackground", "PressedBackground", "Background")),
                                new Setter(Border.BorderBrushProperty, FirstUsable("CheckedHoverBorderBrush", "CheckedBorderBrush", "PressedBorderBrush", "BorderBrush")),
                            },
                        },
                        new Style
                        {
                            Selector = Selectors.Nesting(null).Class(":disabled").Template().OfType(typeof(ContentPresenter)).Name("PART_Content"),
                            Setters =
                            {
                                new Setter(ContentPresenter.ForegroundProperty, FirstUsable("DisabledForeground", "Foreground")),
                            },
                        },
                        new Style
                        {
                            Selector = Selectors.Nesting(null).Class(":disabled").Template().OfType(typeof(Path)).Name("PART_Image"),
                            Setters =
                            {
                                new Setter(Path.DataProperty, FirstUsable("DisabledData", "Data")),
                                new Setter(Shape.FillProperty, FirstUsable("DisabledFill", "Fill")),
                            },
                        },
                        new Style
                        {
                            Selector = Selectors.Nesting(null).Class(":disabled").Template().OfType(typeof(Border)).Name("PART_TemplateRoot"),
                            Setters =
                            {
                                new Setter(Border.BackgroundProperty, FirstUsable("DisabledBackground", "Background")),
                                new Setter(Border.BorderBrushProperty, FirstUsable("DisabledBorderBrush", "BorderBrush")),
                                new Setter(Visual.OpacityProperty, new Binding
                                {
                                    Path = "DisabledOpacity",
                                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                                }),
                            },
                        },
                        new Style
                        {
                            Selector = Selectors.Nesting(null).Class(":checked").Class(":disabled").Template().OfType(typeof(ContentPresenter)).Name("PART_Content"),
                            Setters =
                            {
                                new Setter(ContentPresenter.ForegroundProperty, FirstUsable("CheckedDisabledForeground", "DisabledForeground", "Foreground")),
                            },
                        },
                        new Style
                        {
                            Selector = Selectors.Nesting(null).Class(":checked").Class(":disabled").Template().OfType(typeof(Path)).Name("PART_Image"),
                            Setters =
                            {
                                new Setter(Path.DataProperty, FirstUsable("CheckedDisabledData", "DisabledData", "Data")),
                                new Setter(Shape.FillProperty, FirstUsable("CheckedDisabledFill", "DisabledFill", "Fill")),
                            },
                        },
                        new Style
                        {
                            Selector = Selectors.Nesting(null).Class(":checked").Class(":disabled").Template().OfType(typeof(Border)).Name("PART_TemplateRoot"),
                            Setters =
                            {
                                new Setter(Border.BackgroundProperty, FirstUsable("CheckedDisabledBackground", "DisabledBackground", "Background")),
                                new Setter(Border.BorderBrushProperty, FirstUsable("CheckedDisabledBorderBrush", "DisabledBorderBrush", "BorderBrush")),
                                new Setter(Visual.OpacityProperty, new Binding
                                {
                                    Path = "DisabledOpacity",
                                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                                }),
                            },
                        },
                    },
                };

                // The theme is returned fully built. The local function below is static and is
                // declared after the return, which C# allows. It is called while the object
                // initializer above runs, before this line.
                return theme;

                // It takes property names of the templated parent in the order they should be
                // offered to the converter. Every call in this method passes at least two names
                // and ends with the plain property (Foreground, Data, Fill, Background or
                // BorderBrush). Because it is static, it cannot capture locals of the enclosing
                // method, so each result depends only on its paths.
                static MultiBinding FirstUsable(params string[] paths)
                {
                    // The converter MultiObjectConverters.FirstUsableObject receives the child
                    // binding values in the same order as the paths. OneWay keeps the data flowing
                    // only from the templated parent into the template part, so a setter here
                    // never writes back to the control's properties.
                    var multiBinding = new MultiBinding
                    {
                        Converter = global::Sytazo.GurnetUi.Converters.MultiObjectConverters.FirstUsableObject,
                        Mode = BindingMode.OneWay,
                    };
                    // One child binding is added per path, in the order given. That order is the
                    // only thing that decides which value the converter sees first, so reordering
                    // the arguments at a call site changes the fallback chain.
                    foreach (var path in paths)
                    {
                        // The TemplatedParent relative source makes each path read a property of
                        // the IconRadioButton that owns the template, not of the ContentPresenter,
                        // Path or Border the style targets. For example, the path "HoverFill"
                        // reads the button's HoverFill, not the Path part's own Fill.
                        multiBinding.Bindings.Add(new Binding
                        {
                            Mode = BindingMode.OneWay,
                            RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                            Path = path,
                        });
                    }
                    // Each call returns a new MultiBinding, so no two setters share a binding
                    // instance.
                    return multiBinding;
                }
            }
        }
    }
}
