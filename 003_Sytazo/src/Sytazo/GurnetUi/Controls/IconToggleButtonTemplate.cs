/*
 * Builds an IconToggleButton's visual tree in code: a Border holding a two-by-two Grid, which
 * contains an icon Path and a ContentPresenter. Nearly every visual value is a TemplateBinding
 * back to the templated button, so the tree follows the button's properties as they change. The
 * button's Layout value passes through three converters, each given a parameter naming the part
 * and the setting wanted. From it they derive the grid cell, span and alignment of the icon and of
 * the content. Each part is registered by name in the template scope.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Sytazo.GurnetUi.Converters;

namespace Sytazo.GurnetUi.Controls
{
    /// <summary>
    /// Template of <see cref="IconToggleButton"/>: a vector icon and the content placed in a two-by-two grid
    /// according to the button layout.
    /// </summary>
    public static class IconToggleButtonTemplate
    {
        /// <summary>
        /// FuncControlTemplate runs Build each time the template is applied, so every button gets
        /// its own tree.
        /// </summary>
        public static IControlTemplate Create()
        {
            return new FuncControlTemplate<IconToggleButton>(Build);
        }

        /// <summary>
        /// All links from the parts to the button go through TemplateBinding, which resolves
        /// against whichever control the tree is applied to.
        /// </summary>
        private static Control Build(IconToggleButton button, INameScope scope)
        {
            var templateRoot = new Border { Name = "PART_TemplateRoot" };
            // Registering the part in the name scope is what lets the templated control find it by
            // its PART_ name. Each part below repeats this Name-plus-Register pair.
            scope.Register("PART_TemplateRoot", templateRoot);
            // The border draws the button's background, border brush, corner radius and border
            // thickness, so these button properties style the outer frame.
            templateRoot.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));
            templateRoot.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty));
            templateRoot.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty));
            templateRoot.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty));
            templateRoot.Bind(Layoutable.UseLayoutRoundingProperty, new TemplateBinding(Layoutable.UseLayoutRoundingProperty));

            // Both rows and both columns are Auto, so each cell is as large as what it holds. The
            // icon and content share or split cells only through the row, column and span values
            // the converters return.
            var layoutGrid = new Grid
            {
                Name = "PART_LayoutGrid",
                RowDefinitions = new RowDefinitions("Auto,Auto"),
                ColumnDefinitions = new ColumnDefinitions("Auto,Auto"),
            };
            templateRoot.Child = layoutGrid;
            scope.Register("PART_LayoutGrid", layoutGrid);
            // The button's Padding becomes the grid's margin, insetting the icon and content from
            // the border.
            layoutGrid.Bind(Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty));
            layoutGrid.Bind(Layoutable.UseLayoutRoundingProperty, new TemplateBinding(Layoutable.UseLayoutRoundingProperty));
            // The button's content alignments position the whole grid inside the border, so the
            // icon and content move together.
            layoutGrid.Bind(Layoutable.VerticalAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty));
            layoutGrid.Bind(Layoutable.HorizontalAlignmentProperty, new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty));

            // The Path draws the button's Data geometry filled with its Fill brush. With no Data
            // set, nothing is drawn.
            var image = new Path { Name = "PART_Image" };
            layoutGrid.Children.Add(image);
            scope.Register("PART_Image", image);
            image.Bind(Shape.FillProperty, new TemplateBinding(IconToggleButton.FillProperty));
            image.Bind(Path.DataProperty, new TemplateBinding(IconToggleButton.DataProperty));
            // The icon's box comes from ImageWidth and ImageHeight, and ImageStretch decides how
            // the geometry is scaled to fit that box.
            image.Bind(Layoutable.WidthProperty, new TemplateBinding(ImageToggleButtonBase.ImageWidthProperty));
            image.Bind(Layoutable.HeightProperty, new TemplateBinding(ImageToggleButtonBase.ImageHeightProperty));
            image.Bind(Layoutable.MarginProperty, new TemplateBinding(ImageToggleButtonBase.ImageMarginProperty));
            image.Bind(Shape.StretchProperty, new TemplateBinding(ImageToggleButtonBase.ImageStretchProperty));
            // Each placement binding reads the same Layout value. Only the parameter differs,
            // telling the layout converter whether to return the icon's row, row span, column or
            // column span.
            image.Bind(Grid.RowProperty, LayoutBinding(ControlConverters.ImageButtonLayout, ImageButtonLayoutConverter.ImageGridRowParameter));
            image.Bind(Grid.RowSpanProperty, LayoutBinding(ControlConverters.ImageButtonLayout, ImageButtonLayoutConverter.ImageGridRowSpanParameter));
            image.Bind(Grid.ColumnProperty, LayoutBinding(ControlConverters.ImageButtonLayout, ImageButtonLayoutConverter.ImageGridColumnParameter));
            image.Bind(Grid.ColumnSpanProperty, LayoutBinding(ControlConverters.ImageButtonLayout, ImageButtonLayoutConverter.ImageGridColumnSpanParameter));
            // Alignment uses two further converters, again given a parameter saying the result is
            // for the icon.
            image.Bind(Layoutable.VerticalAlignmentProperty, LayoutBinding(ControlConverters.ImageButtonVerticalAlignment, ImageButtonVerticalAlignmentConverter.ImageVerticalAlignmentParameter));
            image.Bind(Layoutable.HorizontalAlignmentProperty, LayoutBinding(ControlConverters.ImageButtonHorizontalAlignment, ImageButtonHorizontalAlignmentConverter.ImageHorizontalAlignmentParameter));

            // The presenter takes its content, content template and every font and text setting
            // from the button, so text styled on the button shows here.
            var content = new ContentPresenter { Name = "PART_Content" };
            layoutGrid.Children.Add(content);
            scope.Register("PART_Content", content);
            content.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty));
            content.Bind(Layoutable.MarginProperty, new TemplateBinding(ImageToggleButtonBase.ContentMarginProperty));
            content.Bind(ContentPresenter.FontSizeProperty, new TemplateBinding(TemplatedControl.FontSizeProperty));
            content.Bind(ContentPresenter.FontStyleProperty, new TemplateBinding(TemplatedControl.FontStyleProperty));
            content.Bind(ContentPresenter.FontFamilyProperty, new TemplateBinding(TemplatedControl.FontFamilyProperty));
            content.Bind(ContentPresenter.FontWeightProperty, new TemplateBinding(TemplatedControl.FontWeightProperty));
            content.Bind(ContentPresenter.FontStretchProperty, new TemplateBinding(TemplatedControl.FontStretchProperty));
            content.Bind(ContentPresenter.ForegroundProperty, new TemplateBinding(TemplatedControl.ForegroundProperty));
            content.Bind(ContentPresenter.LineHeightProperty, new TemplateBinding(ToggleButton.LineHeightProperty));
            content.Bind(ContentPresenter.TextTrimmingProperty, new TemplateBinding(ToggleButton.TextTrimmingProperty));
            content.Bind(ContentPresenter.TextWrappingProperty, new TemplateBinding(ToggleButton.TextWrappingProperty));
            content.Bind(ContentPresenter.TextAlignmentProperty, new TemplateBinding(ToggleButton.TextAlignmentProperty));
            content.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty));
            // The presenter is hidden while Content is null, so an icon-only button lays out only
            // the icon. The hidden presenter's ContentMargin then takes no space either.
            content.Bind(Visual.IsVisibleProperty, new TemplateBinding(ContentControl.ContentProperty) { Converter = ObjectConverters.IsNotNull });
            // The same layout converter, now given the content parameters, places the presenter in
            // its cell, so one Layout value fixes both parts.
            content.Bind(Grid.RowProperty, LayoutBinding(ControlConverters.ImageButtonLayout, ImageButtonLayoutConverter.ContentGridRowParameter));
            content.Bind(Grid.RowSpanProperty, LayoutBinding(ControlConverters.ImageButtonLayout, ImageButtonLayoutConverter.ContentGridRowSpanParameter));
            content.Bind(Grid.ColumnProperty, LayoutBinding(ControlConverters.ImageButtonLayout, ImageButtonLayoutConverter.ContentGridColumnParameter));
            content.Bind(Grid.ColumnSpanProperty, LayoutBinding(ControlConverters.ImageButtonLayout, ImageButtonLayoutConverter.ContentGridColumnSpanParameter));
            content.Bind(Layoutable.VerticalAlignmentProperty, LayoutBinding(ControlConverters.ImageButtonVerticalAlignment, ImageButtonVerticalAlignmentConverter.ContentVerticalAlignmentParameter));
            content.Bind(Layoutable.HorizontalAlignmentProperty, LayoutBinding(ControlConverters.ImageButtonHorizontalAlignment, ImageButtonHorizontalAlignmentConverter.ContentHorizontalAlignmentParameter));

            // Only the border is returned; the grid, icon and presenter live inside it.
            return templateRoot;
        }

        /// <summary>
        /// Wraps the button's Layout property in a TemplateBinding with the given converter and
        /// parameter. Each call returns a new binding, so every target property gets its own
        /// instance.
        /// </summary>
        private static TemplateBinding LayoutBinding(IValueConverter converter, object parameter)
        {
            return new TemplateBinding(ImageToggleButtonBase.LayoutProperty)
            {
                Converter = converter,
                ConverterParameter = parameter,
            };
        }
    }
}
