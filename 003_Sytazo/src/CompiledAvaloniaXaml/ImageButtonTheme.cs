/*
 * Builds the control theme for ImageButton, setting its default property values and template and
 * then adding styles for the pointer-over, pressed and disabled states. Each state style targets a
 * named part inside the template (the content presenter, the image or the root border). It sets
 * that part's properties from a fallback chain of the templated parent's properties: a pressed
 * brush, for example, is taken from the pressed, then hover, then base property, with the chain
 * combined by the FirstUsableObject converter. The theme is created inside a context parent
 * push/pop pair so resources resolve against it.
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
    public partial class AvaloniaResources
    {
        private partial class XamlClosure_6
        {
            /// <summary>
            /// Returns the finished ControlTheme as an object. The template it installs is not
            /// built here but deferred to Build_6, which receives the same context.
            /// </summary>
            public static unsafe object Build_5(IServiceProvider serviceProvider)
            {
                var context = CreateContext(serviceProvider);

                var theme = new ControlTheme { TargetType = typeof(ImageButton) };
                // Makes the theme the current parent while setters are added, so the dynamic
                // resource lookup below resolves from the theme's position; the matching PopParent
                // runs just before the return.
                context.PushParent(theme);

                // A null focus adorner means no focus visual is drawn around the button by
                // default.
                theme.Add(new Setter(Control.FocusAdornerProperty, null));
                theme.Add(new Setter(Layoutable.UseLayoutRoundingProperty, true));
                theme.Add(new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
                theme.Add(new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
                theme.Add(new Setter(ImageButtonBase.LayoutProperty, ImageButtonLayout.ImageUnderContent));
                theme.Add(new Setter(ImageButtonBase.ImageStretchProperty, Stretch.Fill));
                // The binding resolves against the ImageButton itself, so ImageWidth follows the
                // button's own Width; if Width is unset, ImageWidth follows that unset value too.
                theme.Add(new Setter(ImageButtonBase.ImageWidthProperty, SelfBinding("Width")));
                theme.Add(new Setter(ImageButtonBase.ImageHeightProperty, SelfBinding("Height")));
                // A dynamic resource, so the foreground updates if the brush resource is replaced
                // at runtime.
                theme.Add(new Setter(TemplatedControl.ForegroundProperty,
                    new DynamicResourceExtension("brush-text-gray-primary").ProvideValue(context)));
                theme.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFFu)));
                // The template content is produced by Build_6 each time the template is applied,
                // not when this theme is built.
                theme.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>(
                        (nint)(delegate*<IServiceProvider, object>)&Build_6, context)
                }));

                // Pointer over
                var hoverContent = new Style { Selector = EnabledPart(":pointerover", typeof(ContentPresenter), "PART_Content") };
                // On hover the content foreground comes from HoverForeground first and otherwise
                // from Foreground, as handed to the converter in that order.
                hoverContent.Add(new Setter(ContentPresenter.ForegroundProperty, FirstUsable("HoverForeground", "Foreground")));
                theme.Add(hoverContent);

                var hoverImage = new Style { Selector = EnabledPart(":pointerover", typeof(Image), "PART_Image") };
                hoverImage.Add(new Setter(Image.SourceProperty, FirstUsable("HoverImageSource", "ImageSource")));
                theme.Add(hoverImage);

                // The root border gets both background and border brush from the hover chain, so a
                // control that sets only HoverBackground keeps its normal BorderBrush.
                var hoverRoot = new Style { Selector = EnabledPart(":pointerover", typeof(Border), "PART_TemplateRoot") };
                hoverRoot.Add(new Setter(Border.BackgroundProperty, FirstUsable("HoverBackground", "Background")));
                hoverRoot.Add(new Setter(Border.BorderBrushProperty, FirstUsable("HoverBorderBrush", "BorderBrush")));
                theme.Add(hoverRoot);

                // Pressed
                var pressedContent = new Style { Selector = EnabledPart(":pressed", typeof(ContentPresenter), "PART_Content") };
                // Pressed values fall back through the hover property before the base one, so a
                // button styled only for hover shows the hover look while pressed as well.
                pressedContent.Add(new Setter(ContentPresenter.ForegroundProperty,
                    FirstUsable("PressedForeground", "HoverForeground", "Foreground")));
                theme.Add(pressedContent);

                var pressedImage = new Style { Selector = EnabledPart(":pressed", typeof(Image), "PART_Image") };
                pressedImage.Add(new Setter(Image.SourceProperty,
                    FirstUsable("PressedImageSource", "HoverImageSource", "ImageSource")));
                theme.Add(pressedImage);

                // Added after the hover styles; for the same part and property, Avalonia gives the
                // later of two equally specific matching styles precedence, so a pressed button
                // that is also under the pointer shows the pressed values.
                var pressedRoot = new Style { Selector = EnabledPart(":pressed", typeof(Border), "PART_TemplateRoot") };
                pressedRoot.Add(new Setter(Border.BackgroundProperty,
                    FirstUsable("PressedBackground", "HoverBackground", "Background")));
                pressedRoot.Add(new Setter(Border.BorderBrushProperty,
                    FirstUsable("PressedBorderBrush", "HoverBorderBrush", "BorderBrush")));
                theme.Add(pressedRoot);

                // Disabled
                var disabledContent = new Style { Selector = DisabledPart(typeof(ContentPresenter), "PART_Content") };
                disabledContent.Add(new Setter(ContentPresenter.ForegroundProperty, FirstUsable("DisabledForeground", "Foreground")));
                theme.Add(disabledContent);

                var disabledRoot = new Style { Selector = DisabledPart(typeof(Border), "PART_TemplateRoot") };
                disabledRoot.Add(new Setter(Border.BackgroundProperty, FirstUsable("DisabledBackground", "Background")));
                disabledRoot.Add(new Setter(Border.BorderBrushProperty, FirstUsable("DisabledBorderBrush", "BorderBrush")));
                // Opacity is bound straight to the templated parent's DisabledOpacity, with no
                // fallback chain.
                disabledRoot.Add(new Setter(Visual.OpacityProperty, new Binding("DisabledOpacity")
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
                }));
                theme.Add(disabledRoot);

                // Must pair with the PushParent above before the theme is returned.
                context.PopParent();
                return theme;

                static Binding SelfBinding(string path) => new Binding(path)
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.Self)
                };

                // OneWay because the template parts only read the control's values and never write
                // them back.
                static Binding TemplatedParentBinding(string path) => new Binding(path)
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                    Mode = BindingMode.OneWay
                };

                // Builds one templated-parent binding per path, keeping the order of the
                // arguments. For example, FirstUsable("PressedBackground", "HoverBackground",
                // "Background") yields three child bindings, passed to the converter in that
                // order.
                static MultiBinding FirstUsable(params string[] paths)
                {
                    var multiBinding = new MultiBinding
                    {
                        Converter = MultiObjectConverters.FirstUsableObject,
                        Mode = BindingMode.OneWay
                    };
                    foreach (var path in paths)
                    {
                        multiBinding.Bindings.Add(TemplatedParentBinding(path));
                    }
                    return multiBinding;
                }

                // With pseudoClass ":pointerover" and typeof(Image), "PART_Image", this matches
                // the selector ^[IsEnabled=True]:pointerover /template/ Image#PART_Image, where ^
                // (the nesting part) is the themed ImageButton.
                static Selector EnabledPart(string pseudoClass, Type partType, string partName) =>
                    Selectors.Name(
                        Selectors.OfType(
                            Selectors.Template(
                                Selectors.Class(
                                    Selectors.PropertyEquals(Selectors.Nesting(null), InputElement.IsEnabledProperty, true),
                                    pseudoClass)),
                            partType),
                        partName);

                // Unlike the enabled states, this matches on the control's :disabled pseudo-class
                // rather than on its IsEnabled property.
                static Selector DisabledPart(Type partType, string partName) =>
                    Selectors.Name(
                        Selectors.OfType(
                            Selectors.Template(
                                Selectors.Class(Selectors.Nesting(null), ":disabled")),
                            partType),
                        partName);
            }
        }
    }
}
