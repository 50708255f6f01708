/*
 * Builds the visual tree for an icon-bearing button template and returns its root. A Border holds
 * a grid of two Auto rows and two Auto columns. The grid holds a Path for the icon and a
 * ContentPresenter for the content. Nearly every visual property is tied by TemplateBinding to the
 * templated control, so the parts follow that control's values live. The grid cell, span and
 * alignment of the icon and the content all come from the control's single Layout value, passed
 * through converters with different parameters. Each element is opened with BeginInit and closed
 * with EndInit, children before their parents.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Sytazo.GurnetUi.Converters;
using GurnetControls = Sytazo.GurnetUi.Controls;

namespace CompiledAvaloniaXaml
{
    public partial class AvaloniaResources
    {
        private partial class XamlClosure_6
        {
            /// <summary>
            /// The serviceProvider is expected to supply the template's INameScope; the returned
            /// Border is the root the caller attaches to the templated control.
            /// </summary>
            public static object Build_4(IServiceProvider serviceProvider)
            {
                // Binds with a null anchor, so the template bindings themselves locate the
                // templated parent at runtime.
                static void BindTemplate(AvaloniaObject target, AvaloniaProperty property, IBinding binding) =>
                    AvaloniaObjectExtensions.Bind(target, property, binding, null);

                // Every layout binding reads the same Layout property. Only the converter and its
                // parameter differ, so each call asks the converter for one placement value, such
                // as the icon's row or the content's horizontal alignment.
                static TemplateBinding LayoutBinding(IValueConverter converter, object parameter) =>
                    new TemplateBinding(GurnetControls.ImageButtonBase.LayoutProperty) { Converter = converter, ConverterParameter = parameter };

                // If the provider has no INameScope, the parts are still built and named but not
                // registered for lookup by name.
                var nameScope = serviceProvider.GetService(typeof(INameScope)) as INameScope;

                // The root takes the control's background, border brush, corner radius and border
                // thickness, so the control's chrome is drawn here.
                var border = new Border();
                border.BeginInit();
                border.Name = "PART_TemplateRoot";
                nameScope?.Register("PART_TemplateRoot", border);
                BindTemplate(border, Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));
                BindTemplate(border, Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty));
                BindTemplate(border, Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty));
                BindTemplate(border, Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty));
                BindTemplate(border, Layoutable.UseLayoutRoundingProperty, new TemplateBinding(Layoutable.UseLayoutRoundingProperty));

                var layoutGrid = new Grid();
                layoutGrid.BeginInit();
                border.Child = layoutGrid;
                layoutGrid.Name = "PART_LayoutGrid";
                nameScope?.Register("PART_LayoutGrid", layoutGrid);
                // The control's Padding is applied as the inner grid's margin, which insets the
                // icon and content from the border.
                BindTemplate(layoutGrid, Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty));
                // Auto rows and columns size to their content, and the 0 is not used as a size. If
                // the icon lands in row 0, column 0 and the content in row 0, column 1, they sit
                // side by side, and the unused second row measures to zero height.
                layoutGrid.RowDefinitions = new RowDefinitions { new RowDefinition(new GridLength(0, GridUnitType.Auto)), new RowDefinition(new GridLength(0, GridUnitType.Auto)) };
                layoutGrid.ColumnDefinitions = new ColumnDefinitions { new ColumnDefinition(new GridLength(0, GridUnitType.Auto)), new ColumnDefinition(new GridLength(0, GridUnitType.Auto)) };
                BindTemplate(layoutGrid, Layoutable.UseLayoutRoundingProperty, new TemplateBinding(Layoutable.UseLayoutRoundingProperty));
                // Content alignment properties position the whole icon-and-content block inside
                // the border rather than each part alone.
                BindTemplate(layoutGrid, Layoutable.VerticalAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty));
                BindTemplate(layoutGrid, Layoutable.HorizontalAlignmentProperty, new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty));

                // The icon is a vector shape, so its look comes entirely from the geometry and
                // fill bound below, not from a bitmap.
                var image = new Avalonia.Controls.Shapes.Path();
                image.BeginInit();
                layoutGrid.Children.Add(image);
                image.Name = "PART_Image";
                nameScope?.Register("PART_Image", image);
                BindTemplate(image, Shape.FillProperty, new TemplateBinding(GurnetControls.IconButton.FillProperty));
                BindTemplate(image, Avalonia.Controls.Shapes.Path.DataProperty, new TemplateBinding(GurnetControls.IconButton.DataProperty));
                // The icon's width, height, margin and stretch come from properties declared on
                // ImageButtonBase, so these bindings depend on the templated control deriving from
                // it.
                BindTemplate(image, Layoutable.WidthProperty, new TemplateBinding(GurnetControls.ImageButtonBase.ImageWidthProperty));
                BindTemplate(image, Layoutable.HeightProperty, new TemplateBinding(GurnetControls.ImageButtonBase.ImageHeightProperty));
                BindTemplate(image, Layoutable.MarginProperty, new TemplateBinding(GurnetControls.ImageButtonBase.ImageMarginProperty));
                BindTemplate(image, Shape.StretchProperty, new TemplateBinding(GurnetControls.ImageButtonBase.ImageStretchProperty));
                // The icon's four placement values are computed independently from Layout, so a
                // span can let the icon cover both rows or both columns.
                BindTemplate(image, Grid.RowProperty, LayoutBinding(ControlConverters.ImageButtonLayout, ImageButtonLayoutConverter.ImageGridRowParameter));
                BindTemplate(image, Grid.RowSpanProperty, LayoutBinding(ControlConverters.ImageButtonLayout, ImageButtonLayoutConverter.ImageGridRowSpanParameter));
                BindTemplate(image, Grid.ColumnProperty, LayoutBinding(ControlConverters.ImageButtonLayout, ImageButtonLayoutConverter.ImageGridColumnParameter));
                BindTemplate(image, Grid.ColumnSpanProperty, LayoutBinding(ControlConverters.ImageButtonLayout, ImageButtonLayoutConverter.ImageGridColumnSpanParameter));
                // Vertical and horizontal alignment use separate converters from the grid
                // placement, though they still read the same Layout value.
                BindTemplate(image, Layoutable.VerticalAlignmentProperty, LayoutBinding(ControlConverters.ImageButtonVerticalAlignment, ImageButtonVerticalAlignmentConverter.ImageVerticalAlignmentParameter));
                BindTemplate(image, Layoutable.HorizontalAlignmentProperty, LayoutBinding(ControlConverters.ImageButtonHorizontalAlignment, ImageButtonHorizontalAlignmentConverter.ImageHorizontalAlignmentParameter));
                image.EndInit();

                var contentPresenter = new ContentPresenter();
                contentPresenter.BeginInit();
                layoutGrid.Children.Add(contentPresenter);
                contentPresenter.Name = "PART_Content";
                nameScope?.Register("PART_Content", contentPresenter);
                // Text settings such as line height, trimming, wrapping and alignment come from
                // the Button type's own properties, so they reach text content shown by the
                // presenter.
                BindTemplate(contentPresenter, ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty));
                BindTemplate(contentPresenter, Layoutable.MarginProperty, new TemplateBinding(GurnetControls.ImageButtonBase.ContentMarginProperty));
                BindTemplate(contentPresenter, ContentPresenter.FontSizeProperty, new TemplateBinding(TemplatedControl.FontSizeProperty));
                BindTemplate(contentPresenter, ContentPresenter.FontStyleProperty, new TemplateBinding(TemplatedControl.FontStyleProperty));
                BindTemplate(contentPresenter, ContentPresenter.FontFamilyProperty, new TemplateBinding(TemplatedControl.FontFamilyProperty));
                BindTemplate(contentPresenter, ContentPresenter.FontWeightProperty, new TemplateBinding(TemplatedControl.FontWeightProperty));
                BindTemplate(contentPresenter, ContentPresenter.FontStretchProperty, new TemplateBinding(TemplatedControl.FontStretchProperty));
                BindTemplate(contentPresenter, ContentPresenter.ForegroundProperty, new TemplateBinding(TemplatedControl.ForegroundProperty));
                BindTemplate(contentPresenter, ContentPresenter.LineHeightProperty, new TemplateBinding(GurnetControls.Button.LineHeightProperty));
                BindTemplate(contentPresenter, ContentPresenter.TextTrimmingProperty, new TemplateBinding(GurnetControls.Button.TextTrimmingProperty));
                BindTemplate(contentPresenter, ContentPresenter.TextWrappingProperty, new TemplateBinding(GurnetControls.Button.TextWrappingProperty));
                BindTemplate(contentPresenter, ContentPresenter.TextAlignmentProperty, new TemplateBinding(GurnetControls.Button.TextAlignmentProperty));
                BindTemplate(contentPresenter, ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty));
                // When Content is null the presenter is hidden, so a button with no content shows
                // only its icon.
                BindTemplate(contentPresenter, Visual.IsVisibleProperty, new TemplateBinding(ContentControl.ContentProperty) { Converter = ObjectConverters.IsNotNull });
                // These mirror the icon's placement bindings with content-side parameters. The
                // converter must give the two parts cells that do not collide in the layouts it
                // supports.
                BindTemplate(contentPresenter, Grid.RowProperty, LayoutBinding(ControlConverters.ImageButtonLayout, ImageButtonLayoutConverter.ContentGridRowParameter));
                BindTemplate(contentPresenter, Grid.RowSpanProperty, LayoutBinding(ControlConverters.ImageButtonLayout, ImageButtonLayoutConverter.ContentGridRowSpanParameter));
                BindTemplate(contentPresenter, Grid.ColumnProperty, LayoutBinding(ControlConverters.ImageButtonLayout, ImageButtonLayoutConverter.ContentGridColumnParameter));
                BindTemplate(contentPresenter, Grid.ColumnSpanProperty, LayoutBinding(ControlConverters.ImageButtonLayout, ImageButtonLayoutConverter.ContentGridColumnSpanParameter));
                BindTemplate(contentPresenter, Layoutable.VerticalAlignmentProperty, LayoutBinding(ControlConverters.ImageButtonVerticalAlignment, ImageButtonVerticalAlignmentConverter.ContentVerticalAlignmentParameter));
                BindTemplate(contentPresenter, Layoutable.HorizontalAlignmentProperty, LayoutBinding(ControlConverters.ImageButtonHorizontalAlignment, ImageButtonHorizontalAlignmentConverter.ContentHorizontalAlignmentParameter));
                contentPresenter.EndInit();

                // Closing the grid and then the border, after their children are closed, keeps the
                // EndInit calls in the reverse order of the BeginInit calls.
                layoutGrid.EndInit();
                border.EndInit();
                return border;
            }
        }
    }
}
