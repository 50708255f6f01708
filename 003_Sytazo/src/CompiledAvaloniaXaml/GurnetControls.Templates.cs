using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Styling;
using Sytazo.GurnetUi.Controls;
using Sytazo.GurnetUi.Converters;
using Button = Sytazo.GurnetUi.Controls.Button;
using CheckBox = Sytazo.GurnetUi.Controls.CheckBox;
using RadioButton = Sytazo.GurnetUi.Controls.RadioButton;
using ToggleButton = Sytazo.GurnetUi.Controls.ToggleButton;

namespace CompiledAvaloniaXaml
{
    public partial class AvaloniaResources
    {
        /// <summary>
        /// The control templates that the themes defer to and that have no compiled form left. They keep the shape of
        /// Build_4, 12 and 18: a Border PART_TemplateRoot holding the parts, every value a template binding to the
        /// templated control, and each PART_ name registered in the template's name scope.
        /// </summary>
        private partial class XamlClosure_6
        {
            // Line height, trimming, wrapping and alignment of the content, as each control family declares them.
            private static readonly AvaloniaProperty[] ButtonText =
                { Button.LineHeightProperty, Button.TextTrimmingProperty, Button.TextWrappingProperty, Button.TextAlignmentProperty };

            private static readonly AvaloniaProperty[] ToggleButtonText =
                { ToggleButton.LineHeightProperty, ToggleButton.TextTrimmingProperty, ToggleButton.TextWrappingProperty, ToggleButton.TextAlignmentProperty };

            private static readonly AvaloniaProperty[] RadioButtonText =
                { RadioButton.LineHeightProperty, RadioButton.TextTrimmingProperty, RadioButton.TextWrappingProperty, RadioButton.TextAlignmentProperty };

            /// <summary>
            /// Button template: the content inside the root border.
            /// </summary>
            public static object Build_2(IServiceProvider provider) => ContentTemplate(provider, ButtonText, null);

            /// <summary>
            /// ImageButton template: the ImageToggleButton one (Build_12), whose properties ImageButton's are.
            /// </summary>
            public static object Build_6(IServiceProvider provider) => Build_12(provider);

            /// <summary>
            /// ToggleButton template: the content inside the root border.
            /// </summary>
            public static object Build_8(IServiceProvider provider) => ContentTemplate(provider, ToggleButtonText, null);

            /// <summary>
            /// IconToggleButton template: a Path drawing Data with Fill, and the content, placed by Layout.
            /// </summary>
            public static object Build_10(IServiceProvider provider)
            {
                var image = new Path();
                BindTemplate(image, Shape.FillProperty, IconToggleButton.FillProperty);
                BindTemplate(image, Path.DataProperty, IconToggleButton.DataProperty);
                BindTemplate(image, Shape.StretchProperty, ImageToggleButtonBase.ImageStretchProperty);
                return ImageLayoutTemplate(provider, image, ToggleButtonText);
            }

            /// <summary>
            /// RadioButton template: the PART_Icon panel and the content inside the root border.
            /// </summary>
            public static object Build_14(IServiceProvider provider) => ContentTemplate(provider, RadioButtonText, new Panel());

            /// <summary>
            /// IconRadioButton template: a Path drawing Data with Fill, and the content, placed by Layout.
            /// </summary>
            public static object Build_16(IServiceProvider provider)
            {
                var image = new Path();
                BindTemplate(image, Shape.FillProperty, IconRadioButton.FillProperty);
                BindTemplate(image, Path.DataProperty, IconRadioButton.DataProperty);
                BindTemplate(image, Shape.StretchProperty, ImageRadioButtonBase.ImageStretchProperty);
                return ImageLayoutTemplate(provider, image, RadioButtonText);
            }

            /// <summary>
            /// ShadowContainer template: the Padding leaves room for the shadow around the content; the shadow image
            /// lies under the content and reaches out from it by MagicMargin.
            /// </summary>
            public static object Build_22(IServiceProvider provider)
            {
                var nameScope = provider.GetService(typeof(INameScope)) as INameScope;
                var root = new Border();
                BindTemplate(root, Decorator.PaddingProperty, TemplatedControl.PaddingProperty);
                var shadow = Part(nameScope, new Image(), "PART_ShadowImage");
                shadow.SetValue(Image.StretchProperty, Stretch.Fill, BindingPriority.Template);
                BindTemplate(shadow, Image.SourceProperty, ShadowContainer.ShadowImageProperty);
                BindTemplate(shadow, Layoutable.MarginProperty, ShadowContainer.MagicMarginProperty);
                var contentRoot = Part(nameScope, new Border(), "PART_ContentRoot");
                BindBorder(contentRoot);
                var content = Part(nameScope, new ContentPresenter(), "PART_ContentPresenter");
                BindTemplate(content, ContentPresenter.ContentProperty, ContentControl.ContentProperty);
                BindTemplate(content, ContentPresenter.ContentTemplateProperty, ContentControl.ContentTemplateProperty);
                BindTemplate(content, ContentPresenter.HorizontalContentAlignmentProperty, ContentControl.HorizontalContentAlignmentProperty);
                BindTemplate(content, ContentPresenter.VerticalContentAlignmentProperty, ContentControl.VerticalContentAlignmentProperty);
                contentRoot.Child = content;
                root.Child = new Panel { Children = { shadow, contentRoot } };
                return root;
            }

            /// <summary>
            /// ImageRotateLoading template: the image, turned about its centre by the theme's animation.
            /// </summary>
            public static object Build_24(IServiceProvider provider)
            {
                var nameScope = provider.GetService(typeof(INameScope)) as INameScope;
                var image = Part(nameScope, new Image(), "PART_Image");
                image.SetValue(Image.StretchProperty, Stretch.Uniform, BindingPriority.Template);
                image.SetValue(Visual.RenderTransformProperty, new RotateTransform(), BindingPriority.Template);
                BindTemplate(image, Image.SourceProperty, ImageRotateLoading.SourceProperty);
                return image;
            }

            /// <summary>
            /// CheckBox template: the box (PART_Icon) with the unticked, ticked and half-ticked icons, then the content.
            /// The theme shows the icon of the current state.
            /// </summary>
            public static object Build_28(IServiceProvider provider)
            {
                var nameScope = provider.GetService(typeof(INameScope)) as INameScope;
                var root = Part(nameScope, new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*") }, "PART_TemplateRoot");
                // Transparent rather than none, so the whole row takes the pointer.
                root.SetValue(Panel.BackgroundProperty, Brushes.Transparent, BindingPriority.Template);

                var box = Part(nameScope, new Panel(), "PART_Icon");
                BindTemplate(box, Layoutable.WidthProperty, CheckBox.BoxWidthProperty);
                BindTemplate(box, Layoutable.HeightProperty, CheckBox.BoxHeightProperty);
                BindTemplate(box, Layoutable.MarginProperty, CheckBox.BoxMarginProperty);
                BindTemplate(box, Layoutable.VerticalAlignmentProperty, ContentControl.VerticalContentAlignmentProperty);
                var normal = Part(nameScope, new Border(), "PART_NormalStateIcon");
                BindBorder(normal);
                normal.Child = BoxIcon(CheckBox.BoxIconProperty);
                box.Children.Add(normal);
                box.Children.Add(Part(nameScope, BoxIcon(CheckBox.CheckedBoxIconProperty), "PART_CheckedStateIcon"));
                box.Children.Add(Part(nameScope, BoxIcon(CheckBox.IndeterminateBoxIconProperty), "PART_IndeterminateStateIcon"));
                root.Children.Add(box);

                var content = ContentPresenterPart(nameScope, new AvaloniaProperty[]
                {
                    CheckBox.LineHeightProperty, CheckBox.TextTrimmingProperty, CheckBox.TextWrappingProperty, CheckBox.TextAlignmentProperty
                });
                content.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
                BindTemplate(content, Layoutable.MarginProperty, TemplatedControl.PaddingProperty);
                BindTemplate(content, Layoutable.VerticalAlignmentProperty, ContentControl.VerticalContentAlignmentProperty);
                BindTemplate(content, Layoutable.HorizontalAlignmentProperty, ContentControl.HorizontalContentAlignmentProperty);
                BindTemplate(content, Visual.IsVisibleProperty, ContentControl.ContentProperty, ObjectConverters.IsNotNull);
                root.Children.Add(content);
                return root;

                static Path BoxIcon(AvaloniaProperty data)
                {
                    var icon = new Path();
                    BindTemplate(icon, Path.DataProperty, data);
                    BindTemplate(icon, Shape.StretchProperty, CheckBox.BoxStretchProperty);
                    BindTemplate(icon, Shape.FillProperty, CheckBox.FillProperty);
                    // The ticked and half-ticked icons stay hidden until the theme shows them for their state.
                    if (data != CheckBox.BoxIconProperty)
                        icon.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
                    return icon;
                }
            }

            /// <summary>
            /// The content inside the root border, with the control's Padding as its margin; an icon panel, when
            /// given, shares the border's cell under the content.
            /// </summary>
            private static object ContentTemplate(IServiceProvider provider, AvaloniaProperty[] text, Panel? icon)
            {
                var nameScope = provider.GetService(typeof(INameScope)) as INameScope;
                var root = TemplateRootBorder(nameScope);
                var content = ContentPresenterPart(nameScope, text);
                BindTemplate(content, Layoutable.MarginProperty, TemplatedControl.PaddingProperty);
                BindTemplate(content, Layoutable.VerticalAlignmentProperty, ContentControl.VerticalContentAlignmentProperty);
                BindTemplate(content, Layoutable.HorizontalAlignmentProperty, ContentControl.HorizontalContentAlignmentProperty);
                root.Child = icon == null ? content : new Grid { Children = { Part(nameScope, icon, "PART_Icon"), content } };
                return root;
            }

            /// <summary>
            /// The image part and the content in a two-by-two Auto grid, each placed in it by Layout through the layout
            /// converters, as in Build_4. The image part comes with its source and stretch bound.
            /// </summary>
            private static object ImageLayoutTemplate(IServiceProvider provider, Control image, AvaloniaProperty[] text)
            {
                var nameScope = provider.GetService(typeof(INameScope)) as INameScope;
                var root = TemplateRootBorder(nameScope);
                var grid = Part(nameScope, new Grid
                {
                    RowDefinitions = new RowDefinitions("Auto,Auto"),
                    ColumnDefinitions = new ColumnDefinitions("Auto,Auto"),
                }, "PART_LayoutGrid");
                root.Child = grid;
                BindTemplate(grid, Layoutable.MarginProperty, TemplatedControl.PaddingProperty);
                BindTemplate(grid, Layoutable.UseLayoutRoundingProperty, Layoutable.UseLayoutRoundingProperty);
                BindTemplate(grid, Layoutable.VerticalAlignmentProperty, ContentControl.VerticalContentAlignmentProperty);
                BindTemplate(grid, Layoutable.HorizontalAlignmentProperty, ContentControl.HorizontalContentAlignmentProperty);

                grid.Children.Add(Part(nameScope, image, "PART_Image"));
                BindTemplate(image, Layoutable.WidthProperty, ImageButtonBase.ImageWidthProperty);
                BindTemplate(image, Layoutable.HeightProperty, ImageButtonBase.ImageHeightProperty);
                BindTemplate(image, Layoutable.MarginProperty, ImageButtonBase.ImageMarginProperty);
                PlaceByLayout(image, ImageButtonLayoutConverter.ImageGridRowParameter, ImageButtonLayoutConverter.ImageGridRowSpanParameter,
                    ImageButtonLayoutConverter.ImageGridColumnParameter, ImageButtonLayoutConverter.ImageGridColumnSpanParameter,
                    ImageButtonVerticalAlignmentConverter.ImageVerticalAlignmentParameter, ImageButtonHorizontalAlignmentConverter.ImageHorizontalAlignmentParameter);

                var content = ContentPresenterPart(nameScope, text);
                grid.Children.Add(content);
                BindTemplate(content, Layoutable.MarginProperty, ImageButtonBase.ContentMarginProperty);
                BindTemplate(content, Visual.IsVisibleProperty, ContentControl.ContentProperty, ObjectConverters.IsNotNull);
                PlaceByLayout(content, ImageButtonLayoutConverter.ContentGridRowParameter, ImageButtonLayoutConverter.ContentGridRowSpanParameter,
                    ImageButtonLayoutConverter.ContentGridColumnParameter, ImageButtonLayoutConverter.ContentGridColumnSpanParameter,
                    ImageButtonVerticalAlignmentConverter.ContentVerticalAlignmentParameter, ImageButtonHorizontalAlignmentConverter.ContentHorizontalAlignmentParameter);
                return root;
            }

            private static void PlaceByLayout(Control part, object row, object rowSpan, object column, object columnSpan,
                object verticalAlignment, object horizontalAlignment)
            {
                BindTemplate(part, Grid.RowProperty, ImageButtonBase.LayoutProperty, ControlConverters.ImageButtonLayout, row);
                BindTemplate(part, Grid.RowSpanProperty, ImageButtonBase.LayoutProperty, ControlConverters.ImageButtonLayout, rowSpan);
                BindTemplate(part, Grid.ColumnProperty, ImageButtonBase.LayoutProperty, ControlConverters.ImageButtonLayout, column);
                BindTemplate(part, Grid.ColumnSpanProperty, ImageButtonBase.LayoutProperty, ControlConverters.ImageButtonLayout, columnSpan);
                BindTemplate(part, Layoutable.VerticalAlignmentProperty, ImageButtonBase.LayoutProperty,
                    ControlConverters.ImageButtonVerticalAlignment, verticalAlignment);
                BindTemplate(part, Layoutable.HorizontalAlignmentProperty, ImageButtonBase.LayoutProperty,
                    ControlConverters.ImageButtonHorizontalAlignment, horizontalAlignment);
            }

            private static Border TemplateRootBorder(INameScope? nameScope)
            {
                var root = BindBorder(Part(nameScope, new Border(), "PART_TemplateRoot"));
                BindTemplate(root, Layoutable.UseLayoutRoundingProperty, Layoutable.UseLayoutRoundingProperty);
                return root;
            }

            /// <summary>
            /// Gives a border the control's background, border brush, border thickness and corner radius.
            /// </summary>
            private static Border BindBorder(Border border)
            {
                BindTemplate(border, Border.BackgroundProperty, TemplatedControl.BackgroundProperty);
                BindTemplate(border, Border.BorderBrushProperty, TemplatedControl.BorderBrushProperty);
                BindTemplate(border, Border.BorderThicknessProperty, TemplatedControl.BorderThicknessProperty);
                BindTemplate(border, Border.CornerRadiusProperty, TemplatedControl.CornerRadiusProperty);
                return border;
            }

            /// <summary>
            /// PART_Content: the content with the control's font, foreground and the given text properties.
            /// </summary>
            private static ContentPresenter ContentPresenterPart(INameScope? nameScope, AvaloniaProperty[] text)
            {
                var content = Part(nameScope, new ContentPresenter(), "PART_Content");
                BindTemplate(content, ContentPresenter.ContentProperty, ContentControl.ContentProperty);
                BindTemplate(content, ContentPresenter.ContentTemplateProperty, ContentControl.ContentTemplateProperty);
                BindTemplate(content, ContentPresenter.FontSizeProperty, TemplatedControl.FontSizeProperty);
                BindTemplate(content, ContentPresenter.FontStyleProperty, TemplatedControl.FontStyleProperty);
                BindTemplate(content, ContentPresenter.FontFamilyProperty, TemplatedControl.FontFamilyProperty);
                BindTemplate(content, ContentPresenter.FontWeightProperty, TemplatedControl.FontWeightProperty);
                BindTemplate(content, ContentPresenter.FontStretchProperty, TemplatedControl.FontStretchProperty);
                BindTemplate(content, ContentPresenter.ForegroundProperty, TemplatedControl.ForegroundProperty);
                BindTemplate(content, ContentPresenter.LineHeightProperty, text[0]);
                BindTemplate(content, ContentPresenter.TextTrimmingProperty, text[1]);
                BindTemplate(content, ContentPresenter.TextWrappingProperty, text[2]);
                BindTemplate(content, ContentPresenter.TextAlignmentProperty, text[3]);
                return content;
            }

            /// <summary>
            /// Names a part and registers it in the template's name scope, when the template has one.
            /// </summary>
            private static T Part<T>(INameScope? nameScope, T part, string name) where T : StyledElement
            {
                part.Name = name;
                nameScope?.Register(name, part);
                return part;
            }

            /// <summary>
            /// Binds a part's property to a property of the templated control. Through the IBinding overload: the
            /// typed IObservable one would bind at local-value priority, which a template binding refuses.
            /// </summary>
            private static void BindTemplate(AvaloniaObject target, AvaloniaProperty property, AvaloniaProperty source,
                IValueConverter? converter = null, object? converterParameter = null) =>
                AvaloniaObjectExtensions.Bind(target, property,
                    new TemplateBinding(source) { Converter = converter, ConverterParameter = converterParameter }, null);
        }

        // The templates of the repeated themes are those of the closure above.
        private partial class XamlClosure_2
        {
            public static object Build_2(IServiceProvider provider) => XamlClosure_6.Build_2(provider);
        }

        private partial class XamlClosure_4
        {
            public static object Build_2(IServiceProvider provider) => XamlClosure_6.Build_6(provider);
        }

        private partial class XamlClosure_13
        {
            public static object Build_2(IServiceProvider provider) => XamlClosure_6.Build_10(provider);
        }

        partial class XamlClosure_14
        {
            private static XamlIlContext.Context<ResourceDictionary> CreateContext(IServiceProvider provider) =>
                new(provider, new object[] { GurnetControlsNamespaceInfo.Singleton }, "avares://Sytazo.GurnetUi.Avalonia/Controls/GurnetControls.xaml");

            public static object Build_2(IServiceProvider provider) => XamlClosure_6.Build_12(provider);
        }

        private partial class XamlClosure_15
        {
            public static object Build_2(IServiceProvider provider) => XamlClosure_6.Build_8(provider);
        }
    }
}
