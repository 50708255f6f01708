/*
 * Builds the Avalonia control theme for IconButton in code. Base setters supply defaults for
 * alignment, image layout and sizing, brushes and the template, and nested styles restyle the
 * named template parts PART_Content, PART_Image and PART_TemplateRoot for the pointer-over,
 * pressed and disabled states. Each state style binds a part's property to the templated parent
 * through a MultiBinding. Its sources run from the most specific state property down to the plain
 * one, and MultiObjectConverters.FirstUsableObject combines them. Pointer-over and pressed styles
 * only match while IsEnabled is true, and the disabled styles have no such condition. When several
 * styles match, the later ones take precedence, so pressed setters override pointer-over setters
 * on a control that is both hovered and pressed.
 */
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
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Sytazo.GurnetUi.Converters;

namespace Sytazo.GurnetUi.Controls;

public static partial class IconButtonTheme
{
    /// <summary>
    /// Returns a new ControlTheme on every call, each with its own setters, styles and bindings, so
    /// callers that need one shared theme should create it once and reuse it. The template's
    /// Content is the TemplateContent method cast to Func&lt;IServiceProvider, object&gt;, which is
    /// the delegate form ControlTemplate.Content accepts here.
    /// </summary>
    public static ControlTheme CreateTheme()
    {
        // ImageWidth and ImageHeight bind to the button's own Width and Height through a Self
        // relative source, so the image tracks any explicit size given to the button; if Width or
        // Height is left unset, the bound value is NaN. Fill and Foreground use
        // DynamicResourceExtension, so they resolve the named brushes through resource lookup and
        // update when those resources change. Setting FocusAdornerProperty to null removes the
        // focus adorner. Local values set on an individual IconButton still take precedence over
        // these theme setters.
        return new ControlTheme(typeof(IconButton))
        {
            Setters =
            {
                new Setter(Control.FocusAdornerProperty, null),
                new Setter(Layoutable.UseLayoutRoundingProperty, true),
                new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                new Setter(ImageButtonBase.LayoutProperty, ImageButtonLayout.ImageUnderContent),
                new Setter(ImageButtonBase.ImageStretchProperty, Stretch.Fill),
                new Setter(ImageButtonBase.ImageWidthProperty, new Binding("Width") { RelativeSource = new RelativeSource(RelativeSourceMode.Self), }),
                new Setter(ImageButtonBase.ImageHeightProperty, new Binding("Height") { RelativeSource = new RelativeSource(RelativeSourceMode.Self), }),
                new Setter(IconButton.FillProperty, new DynamicResourceExtension("brush-icon-gray-primary")),
                new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("brush-text-gray-primary")),
                new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0xFFFFFF)),
                new Setter(TemplatedControl.TemplateProperty, new global::Avalonia.Markup.Xaml.Templates.ControlTemplate { Content = (Func<IServiceProvider, object>)TemplateContent, }),
            },
            Children =
            {
                new Style(x => x.Nesting().PropertyEquals(InputElement.IsEnabledProperty, true).Class(":pointerover").Template().OfType<ContentPresenter>().Name("PART_Content"))
                {
                    // While hovered, the content presenter's Foreground is bound to
                    // HoverForeground and then Foreground, in that order, and the converter
                    // receives the values in that order. Every state style below follows the same
                    // pattern. Pressed styles put the Pressed property ahead of the Hover one and
                    // the plain one, for example PressedBackground, HoverBackground, Background.
                    // Disabled styles pair the Disabled property with the plain one. No disabled
                    // style targets PART_Image, so its Data and Fill are not restyled in that
                    // state. DisabledOpacity is bound directly, with no converter, onto
                    // PART_TemplateRoot.
                    Setters =
                    {
                        new Setter(ContentPresenter.ForegroundProperty, new MultiBinding
                        {
                            Bindings =
                            {
                                new Binding("HoverForeground") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                                new Binding("Foreground") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                            },
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                        }),
                    },
                },
                new Style(x => x.Nesting().PropertyEquals(InputElement.IsEnabledProperty, true).Class(":pointerover").Template().OfType<Path>().Name("PART_Image"))
                {
                    Setters =
                    {
                        new Setter(Path.DataProperty, new MultiBinding
                        {
                            Bindings =
                            {
                                new Binding("HoverData") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                                new Binding("Data") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                            },
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                        }),
                        new Setter(Shape.FillProperty, new MultiBinding
                        {
                            Bindings =
                            {
                                new Binding("HoverFill") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                                new Binding("Fill") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                            },
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                        }),
                    },
                },
                new Style(x => x.Nesting().PropertyEquals(InputElement.IsEnabledProperty, true).Class(":pointerover").Template().OfType<Border>().Name("PART_TemplateRoot"))
                {
                    Setters =
                    {
                        new Setter(Border.BackgroundProperty, new MultiBinding
                        {
                            Bindings =
                            {
                                new Binding("HoverBackground") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                                new Binding("Background") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                            },
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                        }),
                        new Setter(Border.BorderBrushProperty, new MultiBinding
                        {
                            Bindings =
                            {
                                new Binding("HoverBorderBrush") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                                new Binding("BorderBrush") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                            },
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                        }),
                    },
                },
                new Style(x => x.Nesting().PropertyEquals(InputElement.IsEnabledProperty, true).Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_Content"))
                {
                    Setters =
                    {
                        new Setter(ContentPresenter.ForegroundProperty, new MultiBinding
                        {
                            Bindings =
                            {
                                new Binding("PressedForeground") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                                new Binding("HoverForeground") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                                new Binding("Foreground") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                            },
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                        }),
                    },
                },
                new Style(x => x.Nesting().PropertyEquals(InputElement.IsEnabledProperty, true).Class(":pressed").Template().OfType<Path>().Name("PART_Image"))
                {
                    Setters =
                    {
                        new Setter(Path.DataProperty, new MultiBinding
                        {
                            Bindings =
                            {
                                new Binding("PressedData") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                                new Binding("HoverData") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                                new Binding("Data") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                            },
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                        }),
                        new Setter(Shape.FillProperty, new MultiBinding
                        {
                            Bindings =
                            {
                                new Binding("PressedFill") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                                new Binding("HoverFill") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                                new Binding("Fill") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                            },
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                        }),
                    },
                },
                new Style(x => x.Nesting().PropertyEquals(InputElement.IsEnabledProperty, true).Class(":pressed").Template().OfType<Border>().Name("PART_TemplateRoot"))
                {
                    Setters =
                    {
                        new Setter(Border.BackgroundProperty, new MultiBinding
                        {
                            Bindings =
                            {
                                new Binding("PressedBackground") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                                new Binding("HoverBackground") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                                new Binding("Background") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                            },
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                        }),
                        new Setter(Border.BorderBrushProperty, new MultiBinding
                        {
                            Bindings =
                            {
                                new Binding("PressedBorderBrush") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                                new Binding("HoverBorderBrush") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                                new Binding("BorderBrush") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                            },
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                        }),
                    },
                },
                new Style(x => x.Nesting().Class(":disabled").Template().OfType<ContentPresenter>().Name("PART_Content"))
                {
                    Setters =
                    {
                        new Setter(ContentPresenter.ForegroundProperty, new MultiBinding
                        {
                            Bindings =
                            {
                                new Binding("DisabledForeground") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                                new Binding("Foreground") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                            },
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                        }),
                    },
                },
                new Style(x => x.Nesting().Class(":disabled").Template().OfType<Border>().Name("PART_TemplateRoot"))
                {
                    Setters =
                    {
                        new Setter(Border.BackgroundProperty, new MultiBinding
                        {
                            Bindings =
                            {
                                new Binding("DisabledBackground") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                                new Binding("Background") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                            },
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                        }),
                        new Setter(Border.BorderBrushProperty, new MultiBinding
                        {
                            Bindings =
                            {
                                new Binding("DisabledBorderBrush") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                                new Binding("BorderBrush") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), Mode = BindingMode.OneWay, },
                            },
                            Converter = MultiObjectConverters.FirstUsableObject,
                            Mode = BindingMode.OneWay,
                        }),
                        new Setter(Visual.OpacityProperty, new Binding("DisabledOpacity") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent), }),
                    },
                },
            },
        };
    }
}
