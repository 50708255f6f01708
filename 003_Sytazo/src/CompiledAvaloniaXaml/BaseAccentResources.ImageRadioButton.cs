/*
 * Builds the control theme for ImageRadioButton as a ResourceDictionary resource, given a service
 * provider. BuildTheme sets defaults on the control and installs a template. It then adds one
 * style per visual state (pointer-over, pressed, checked, checked plus pointer-over, disabled,
 * checked plus disabled). Each state style targets three named template parts: the content
 * presenter, the image and the root border. Their values are bound to per-state properties on the
 * templated parent, using the small selector and setter helpers below it.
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

namespace CompiledAvaloniaXaml
{
    public partial class BaseAccentResources
    {
        private partial class ImageRadioButtonBuilder
        {
            /// <summary>
            /// Returns the finished ControlTheme as object, so the caller gets a ready theme and
            /// never sees the helpers.
            /// </summary>
            public static unsafe object BuildTheme(IServiceProvider provider)
            {
                XamlIlContext.Context<ResourceDictionary> context = CreateContext(provider);
                ControlTheme theme = new ControlTheme();
                // The theme stays on the context's parent stack while the DynamicResourceExtension
                // below is evaluated. The PopParent at the end must stay paired with this push.
                context.PushParent(theme);
                theme.TargetType = typeof(ImageRadioButton);

                theme.Add(new Setter(Control.FocusAdornerProperty, null));
                theme.Add(new Setter(Layoutable.UseLayoutRoundingProperty, true));
                theme.Add(new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
                theme.Add(new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
                // The default layout puts the image under the content. The image is stretched with
                // Fill, which can distort it if its aspect ratio differs from the control's.
                theme.Add(new Setter(ImageRadioButtonBase.LayoutProperty, ImageButtonLayout.ImageUnderContent));
                theme.Add(new Setter(ImageRadioButtonBase.ImageStretchProperty, Stretch.Fill));
                // A Self binding in a theme setter resolves to the ImageRadioButton itself. The
                // image therefore follows the control's own Width and Height, and gets NaN (auto
                // size) while those are unset.
                theme.Add(new Setter(ImageRadioButtonBase.ImageWidthProperty, SelfBinding("Width")));
                theme.Add(new Setter(ImageRadioButtonBase.ImageHeightProperty, SelfBinding("Height")));
                // A dynamic resource, so the foreground follows later changes to the
                // "brush-text-gray-primary" resource rather than copying its value once.
                theme.Add(new Setter(TemplatedControl.ForegroundProperty,
                    new DynamicResourceExtension("brush-text-gray-primary").ProvideValue(context)));
                // The alpha byte of this ARGB value is zero, so the background is a fully
                // transparent brush rather than no brush.
                theme.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFFu)));
                // The template content is created lazily through the Build_2 function pointer,
                // using the same context, each time the template is applied.
                theme.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>(
                        (nint)(delegate*<IServiceProvider, object>)&Build_2, context)
                }));

                // Interactive states combine their pseudo-class with IsEnabled=true, so
                // pointer-over, pressed and checked looks never show on a disabled control.
                Selector pointerOver = Enabled().Class(":pointerover");
                theme.Add(CreateStyle(Content(pointerOver),
                    FirstUsableSetter(ContentPresenter.ForegroundProperty, "HoverForeground", "Foreground")));
                theme.Add(CreateStyle(Image(pointerOver),
                    FirstUsableSetter(Avalonia.Controls.Image.SourceProperty, "HoverImageSource", "ImageSource")));
                theme.Add(CreateStyle(Root(pointerOver),
                    FirstUsableSetter(Border.BackgroundProperty, "HoverBackground", "Background"),
                    FirstUsableSetter(Border.BorderBrushProperty, "HoverBorderBrush", "BorderBrush")));

                // Pressed falls back through the hover value before the base one. For example, the
                // foreground binding passes [PressedForeground, HoverForeground, Foreground], in
                // that order, to the converter.
                Selector pressed = Enabled().Class(":pressed");
                theme.Add(CreateStyle(Content(pressed),
                    FirstUsableSetter(ContentPresenter.ForegroundProperty, "PressedForeground", "HoverForeground", "Foreground")));
                theme.Add(CreateStyle(Image(pressed),
                    FirstUsableSetter(Avalonia.Controls.Image.SourceProperty, "PressedImageSource", "HoverImageSource", "ImageSource")));
                theme.Add(CreateStyle(Root(pressed),
                    FirstUsableSetter(Border.BackgroundProperty, "PressedBackground", "HoverBackground", "Background"),
                    FirstUsableSetter(Border.BorderBrushProperty, "PressedBorderBrush", "HoverBorderBrush", "BorderBrush")));

                // Checked skips the hover values and falls back to the pressed values, then to the
                // base ones.
                Selector isChecked = Enabled().Class(":checked");
                theme.Add(CreateStyle(Content(isChecked),
                    FirstUsableSetter(ContentPresenter.ForegroundProperty, "CheckedForeground", "PressedForeground", "Foreground")));
                theme.Add(CreateStyle(Image(isChecked),
                    FirstUsableSetter(Avalonia.Controls.Image.SourceProperty, "CheckedImageSource", "PressedImageSource", "ImageSource")));
                theme.Add(CreateStyle(Root(isChecked),
                    FirstUsableSetter(Border.BackgroundProperty, "CheckedBackground", "PressedBackground", "Background"),
                    FirstUsableSetter(Border.BorderBrushProperty, "CheckedBorderBrush", "PressedBorderBrush", "BorderBrush")));

                // This combined state is added after the plain checked and pointer-over styles. At
                // equal priority, Avalonia lets the later matching style win, so a checked control
                // under the pointer uses these setters.
                Selector checkedPointerOver = Enabled().Class(":checked").Class(":pointerover");
                theme.Add(CreateStyle(Content(checkedPointerOver),
                    FirstUsableSetter(ContentPresenter.ForegroundProperty, "CheckedHoverForeground", "CheckedForeground", "PressedForeground", "Foreground")));
                theme.Add(CreateStyle(Image(checkedPointerOver),
                    FirstUsableSetter(Avalonia.Controls.Image.SourceProperty, "CheckedHoverImageSource", "CheckedImageSource", "PressedImageSource", "ImageSource")));
                theme.Add(CreateStyle(Root(checkedPointerOver),
                    FirstUsableSetter(Border.BackgroundProperty, "CheckedHoverBackground", "CheckedBackground", "PressedBackground", "Background"),
                    FirstUsableSetter(Border.BorderBrushProperty, "CheckedHoverBorderBrush", "CheckedBorderBrush", "PressedBorderBrush", "BorderBrush")));

                // The disabled selectors do not require IsEnabled, because :disabled already
                // implies it is false.
                Selector disabled = Selectors.Nesting(null).Class(":disabled");
                theme.Add(CreateStyle(Content(disabled),
                    FirstUsableSetter(ContentPresenter.ForegroundProperty, "DisabledForeground", "Foreground")));
                theme.Add(CreateStyle(Image(disabled),
                    FirstUsableSetter(Avalonia.Controls.Image.SourceProperty, "DisabledImageSource", "ImageSource")));
                // Only the root border's opacity changes, via DisabledOpacity. It applies to the
                // whole template, image and content included.
                theme.Add(CreateStyle(Root(disabled),
                    FirstUsableSetter(Border.BackgroundProperty, "DisabledBackground", "Background"),
                    FirstUsableSetter(Border.BorderBrushProperty, "DisabledBorderBrush", "BorderBrush"),
                    DisabledOpacitySetter()));

                // This is added after the plain disabled styles so it takes precedence for a
                // control that is both checked and disabled.
                Selector checkedDisabled = Selectors.Nesting(null).Class(":checked").Class(":disabled");
                theme.Add(CreateStyle(Content(checkedDisabled),
                    FirstUsableSetter(ContentPresenter.ForegroundProperty, "CheckedDisabledForeground", "DisabledForeground", "Foreground")));
                theme.Add(CreateStyle(Image(checkedDisabled),
                    FirstUsableSetter(Avalonia.Controls.Image.SourceProperty, "CheckedDisabledImageSource", "DisabledImageSource", "ImageSource")));
                theme.Add(CreateStyle(Root(checkedDisabled),
                    FirstUsableSetter(Border.BackgroundProperty, "CheckedDisabledBackground", "DisabledBackground", "Background"),
                    FirstUsableSetter(Border.BorderBrushProperty, "CheckedDisabledBorderBrush", "DisabledBorderBrush", "BorderBrush"),
                    DisabledOpacitySetter()));

                context.PopParent();
                return theme;
            }

            /// <summary>
            /// Selects the themed control itself (the nesting selector), and only while IsEnabled
            /// is true.
            /// </summary>
            private static Selector Enabled()
            {
                return Selectors.Nesting(null).PropertyEquals(InputElement.IsEnabledProperty, true);
            }

            /// <summary>
            /// Content, Image and Root each extend a state selector into the template. They match
            /// only parts with both the given type and the given name, so renaming a part in the
            /// template breaks its state styling.
            /// </summary>
            private static Selector Content(Selector state)
            {
                return state.Template().OfType(typeof(ContentPresenter)).Name("PART_Content");
            }

            private static Selector Image(Selector state)
            {
                return state.Template().OfType(typeof(Avalonia.Controls.Image)).Name("PART_Image");
            }

            private static Selector Root(Selector state)
            {
                return state.Template().OfType(typeof(Border)).Name("PART_TemplateRoot");
            }

            /// <summary>
            /// Wraps one selector and any number of setters into a single Style, adding the setters
            /// in argument order.
            /// </summary>
            private static Style CreateStyle(Selector selector, params SetterBase[] setters)
            {
                Style style = new Style { Selector = selector };
                foreach (SetterBase setter in setters)
                {
                    style.Add(setter);
                }
                return style;
            }

            private static Binding SelfBinding(string path)
            {
                return new Binding(path)
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.Self)
                };
            }

            /// <summary>
            /// Builds a one-way MultiBinding whose child bindings read the given property paths
            /// from the templated parent, in argument order.
            /// MultiObjectConverters.FirstUsableObject turns those values into the single value
            /// assigned to the property. The order of the paths therefore sets the fallback
            /// priority for each state.
            /// </summary>
            private static Setter FirstUsableSetter(AvaloniaProperty property, params string[] paths)
            {
                MultiBinding multiBinding = new MultiBinding
                {
                    Converter = MultiObjectConverters.FirstUsableObject,
                    Mode = BindingMode.OneWay
                };
                foreach (string path in paths)
                {
                    // Each child binding is one-way as well, so template parts never write back to
                    // the control's state properties.
                    multiBinding.Bindings.Add(new Binding(path)
                    {
                        RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                        Mode = BindingMode.OneWay
                    });
                }
                return new Setter(property, multiBinding);
            }

            /// <summary>
            /// A fresh setter is created per call because the disabled and checked-disabled styles
            /// each need their own instance.
            /// </summary>
            private static Setter DisabledOpacitySetter()
            {
                // Reads DisabledOpacity from the templated parent, so changing that property at
                // runtime updates a disabled control's opacity.
                return new Setter(Visual.OpacityProperty, new Binding("DisabledOpacity")
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
                });
            }
        }
    }
}
