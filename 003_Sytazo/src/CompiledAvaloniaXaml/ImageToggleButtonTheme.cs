/*
 * Builds the control theme for ImageToggleButton. Base setters fix layout, alignment, image
 * sizing, colors and the template. Child styles then reach into the template parts PART_Content,
 * PART_Image and PART_TemplateRoot for each interaction state. StateSelector composes each state's
 * selector, StateStyle wraps it with its setters, and SelfBinding ties the image size to the
 * button's own size. The order of the children matters: when several state styles match at once,
 * the one added later overrides the earlier one. That is why combined states follow their
 * single-state forms and the disabled styles come last.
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

namespace CompiledAvaloniaXaml
{
    public partial class AvaloniaResources
    {
        private partial class XamlClosure_6
        {
            /// <summary>
            /// Returns a new theme on each call. The provider is handed on to the deferred template
            /// factory, so the template content is built only when the template is applied.
            /// </summary>
            public static unsafe object Build_11(IServiceProvider provider)
            {
                // TargetType limits the theme to ImageToggleButton, while several setters below
                // use properties declared on ImageToggleButtonBase.
                var theme = new ControlTheme
                {
                    TargetType = typeof(global::Sytazo.GurnetUi.Controls.ImageToggleButton)
                };

                // A null focus adorner suppresses the default keyboard focus visual for this
                // control.
                theme.Setters.Add(new Setter(Control.FocusAdornerProperty, null));
                theme.Setters.Add(new Setter(Layoutable.UseLayoutRoundingProperty, true));
                theme.Setters.Add(new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
                theme.Setters.Add(new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
                theme.Setters.Add(new Setter(global::Sytazo.GurnetUi.Controls.ImageToggleButtonBase.LayoutProperty,
                    global::Sytazo.GurnetUi.Controls.ImageButtonLayout.ImageUnderContent));
                theme.Setters.Add(new Setter(global::Sytazo.GurnetUi.Controls.ImageToggleButtonBase.ImageStretchProperty, Stretch.Fill));
                // The image width follows the button's own Width through a self binding, so
                // resizing the button resizes the image. With Stretch.Fill the image fills that
                // box without keeping its aspect ratio.
                theme.Setters.Add(new Setter(global::Sytazo.GurnetUi.Controls.ImageToggleButtonBase.ImageWidthProperty, SelfBinding("Width")));
                theme.Setters.Add(new Setter(global::Sytazo.GurnetUi.Controls.ImageToggleButtonBase.ImageHeightProperty, SelfBinding("Height")));
                // A dynamic resource lookup keeps the foreground in step when the resource or the
                // theme variant changes at runtime.
                theme.Setters.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("brush-text-gray-primary")));
                theme.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(16777215u)));
                // The template's control tree is not created here. A function pointer to Build_12
                // and the provider go to a deferred factory, which builds the tree when the
                // template is applied.
                theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>(
                        (nint)(delegate*<IServiceProvider, object>)&Build_12, provider)
                }));

                // Pointer over
                theme.Children.Add(StateStyle(
                    StateSelector(true, ":pointerover").OfType<ContentPresenter>().Name("PART_Content"),
                    new Setter(ContentPresenter.ForegroundProperty, FirstUsable("HoverForeground", "Foreground"))));
                // Hover and pressed styles carry the IsEnabled=true condition from StateSelector,
                // so they stop matching once the button is disabled.
                theme.Children.Add(StateStyle(
                    StateSelector(true, ":pointerover").OfType<Image>().Name("PART_Image"),
                    new Setter(Image.SourceProperty, FirstUsable("HoverImageSource", "ImageSource"))));
                theme.Children.Add(StateStyle(
                    StateSelector(true, ":pointerover").OfType<Border>().Name("PART_TemplateRoot"),
                    new Setter(Border.BackgroundProperty, FirstUsable("HoverBackground", "Background")),
                    new Setter(Border.BorderBrushProperty, FirstUsable("HoverBorderBrush", "BorderBrush"))));

                // Pressed
                theme.Children.Add(StateStyle(
                    StateSelector(true, ":pressed").OfType<ContentPresenter>().Name("PART_Content"),
                    new Setter(ContentPresenter.ForegroundProperty, FirstUsable("PressedForeground", "HoverForeground", "Foreground"))));
                // The pressed chains put the hover names between the pressed and base names. The
                // checked chains instead put the pressed names there and list no hover names.
                theme.Children.Add(StateStyle(
                    StateSelector(true, ":pressed").OfType<Image>().Name("PART_Image"),
                    new Setter(Image.SourceProperty, FirstUsable("PressedImageSource", "HoverImageSource", "ImageSource"))));
                theme.Children.Add(StateStyle(
                    StateSelector(true, ":pressed").OfType<Border>().Name("PART_TemplateRoot"),
                    new Setter(Border.BackgroundProperty, FirstUsable("PressedBackground", "HoverBackground", "Background")),
                    new Setter(Border.BorderBrushProperty, FirstUsable("PressedBorderBrush", "HoverBorderBrush", "BorderBrush"))));

                // Checked
                theme.Children.Add(StateStyle(
                    StateSelector(true, ":checked").OfType<ContentPresenter>().Name("PART_Content"),
                    new Setter(ContentPresenter.ForegroundProperty, FirstUsable("CheckedForeground", "PressedForeground", "Foreground"))));
                // Checked styles are added after the pressed ones, so a checked button that is
                // also pressed takes the checked setters.
                theme.Children.Add(StateStyle(
                    StateSelector(true, ":checked").OfType<Image>().Name("PART_Image"),
                    new Setter(Image.SourceProperty, FirstUsable("CheckedImageSource", "PressedImageSource", "ImageSource"))));
                theme.Children.Add(StateStyle(
                    StateSelector(true, ":checked").OfType<Border>().Name("PART_TemplateRoot"),
                    new Setter(Border.BackgroundProperty, FirstUsable("CheckedBackground", "PressedBackground", "Background")),
                    new Setter(Border.BorderBrushProperty, FirstUsable("CheckedBorderBrush", "PressedBorderBrush", "BorderBrush"))));

                // Checked and pointer over
                theme.Children.Add(StateStyle(
                    StateSelector(true, ":checked", ":pointerover").OfType<ContentPresenter>().Name("PART_Content"),
                    new Setter(ContentPresenter.ForegroundProperty,
                        FirstUsable("CheckedHoverForeground", "CheckedForeground", "PressedForeground", "Foreground"))));
                // The combined :checked:pointerover selector is added after plain :checked, so it
                // wins when both match. Its chains put the CheckedHover names in front of the
                // plain checked chain.
                theme.Children.Add(StateStyle(
                    StateSelector(true, ":checked", ":pointerover").OfType<Image>().Name("PART_Image"),
                    new Setter(Image.SourceProperty,
                        FirstUsable("CheckedHoverImageSource", "CheckedImageSource", "PressedImageSource", "ImageSource"))));
                theme.Children.Add(StateStyle(
                    StateSelector(true, ":checked", ":pointerover").OfType<Border>().Name("PART_TemplateRoot"),
                    new Setter(Border.BackgroundProperty,
                        FirstUsable("CheckedHoverBackground", "CheckedBackground", "PressedBackground", "Background")),
                    new Setter(Border.BorderBrushProperty,
                        FirstUsable("CheckedHoverBorderBrush", "CheckedBorderBrush", "PressedBorderBrush", "BorderBrush"))));

                // Disabled
                theme.Children.Add(StateStyle(
                    StateSelector(false, ":disabled").OfType<ContentPresenter>().Name("PART_Content"),
                    new Setter(ContentPresenter.ForegroundProperty, FirstUsable("DisabledForeground", "Foreground"))));
                // Disabled styles pass false to StateSelector because :disabled already implies
                // the state. They come after every enabled-only style. The border style also binds
                // Opacity to the templated parent's DisabledOpacity.
                theme.Children.Add(StateStyle(
                    StateSelector(false, ":disabled").OfType<Image>().Name("PART_Image"),
                    new Setter(Image.SourceProperty, FirstUsable("DisabledImageSource", "ImageSource"))));
                theme.Children.Add(StateStyle(
                    StateSelector(false, ":disabled").OfType<Border>().Name("PART_TemplateRoot"),
                    new Setter(Border.BackgroundProperty, FirstUsable("DisabledBackground", "Background")),
                    new Setter(Border.BorderBrushProperty, FirstUsable("DisabledBorderBrush", "BorderBrush")),
                    new Setter(Visual.OpacityProperty, TemplatedParentBinding("DisabledOpacity"))));

                // Checked and disabled
                theme.Children.Add(StateStyle(
                    StateSelector(false, ":checked", ":disabled").OfType<ContentPresenter>().Name("PART_Content"),
                    new Setter(ContentPresenter.ForegroundProperty,
                        FirstUsable("CheckedDisabledForeground", "DisabledForeground", "Foreground"))));
                // Added after the plain disabled styles, so a checked, disabled button uses these.
                // Their chains list neither hover nor pressed names.
                theme.Children.Add(StateStyle(
                    StateSelector(false, ":checked", ":disabled").OfType<Image>().Name("PART_Image"),
                    new Setter(Image.SourceProperty,
                        FirstUsable("CheckedDisabledImageSource", "DisabledImageSource", "ImageSource"))));
                theme.Children.Add(StateStyle(
                    StateSelector(false, ":checked", ":disabled").OfType<Border>().Name("PART_TemplateRoot"),
                    new Setter(Border.BackgroundProperty,
                        FirstUsable("CheckedDisabledBackground", "DisabledBackground", "Background")),
                    new Setter(Border.BorderBrushProperty,
                        FirstUsable("CheckedDisabledBorderBrush", "DisabledBorderBrush", "BorderBrush")),
                    new Setter(Visual.OpacityProperty, TemplatedParentBinding("DisabledOpacity"))));

                return theme;
            }

            /// <summary>
            /// Builds the nesting selector, an optional IsEnabled=true test, each class in order
            /// and then the template step. For example, (true, ":checked", ":pointerover") followed
            /// by OfType&lt;Border&gt;().Name("PART_TemplateRoot") yields
            /// ^[IsEnabled=True]:checked:pointerover /template/ Border#PART_TemplateRoot.
            /// </summary>
            private static Selector StateSelector(bool enabledOnly, params string[] classes)
            {
                // The nesting selector stands for the control the theme is applied to, here the
                // ImageToggleButton.
                var selector = Selectors.Nesting(null);
                if (enabledOnly)
                    selector = selector.PropertyEquals(InputElement.IsEnabledProperty, true);
                // Each entry, including its leading colon as in ":checked", is appended as a class
                // test. An empty list leaves only the nesting selector and the optional IsEnabled
                // test before the template step.
                foreach (var name in classes)
                    selector = selector.Class(name);
                // Template() moves matching into the control's template, so the styled elements
                // are the named parts inside it rather than the button itself.
                return selector.Template();
            }

            /// <summary>
            /// Wraps one selector and its setters in a Style, adding the setters in the order
            /// given. An empty setters array yields a style that changes nothing.
            /// </summary>
            private static Style StateStyle(Selector selector, params SetterBase[] setters)
            {
                var style = new Style { Selector = selector };
                foreach (var setter in setters)
                    style.Setters.Add(setter);
                return style;
            }

            /// <summary>
            /// Binds to a property of the element the setter applies to. In this theme that element
            /// is the ImageToggleButton, so "Width" reads the button's own Width.
            /// </summary>
            private static Binding SelfBinding(string path)
            {
                return new Binding(path) { RelativeSource = new RelativeSource(RelativeSourceMode.Self) };
            }
        }
    }
}
