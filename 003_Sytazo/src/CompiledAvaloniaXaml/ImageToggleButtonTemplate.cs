/*
 * Builds the visual tree that an image toggle button uses as its control template: a Border that
 * holds a Grid, which holds an Image and a ContentPresenter. Each of the four elements is named,
 * registered in the context's name scope, and bound to properties of the templated control through
 * TemplateBinding, so the tree follows the control's values rather than holding its own. A single
 * Layout property on the templated control drives both children's placement: it passes through
 * layout and alignment converters, and a different parameter for each target property picks which
 * grid cell, span or alignment that child gets. Every element is opened with BeginInit before it
 * is configured and closed with EndInit in reverse order (presenter, grid, border), so children
 * finish initialising before their parents.
 */
#pragma warning disable 414, 219, 169
namespace CompiledAvaloniaXaml
{
    public partial class AvaloniaResources
    {
        private partial class XamlClosure_6
        {
            /// <summary>
            /// Builds one new template instance from the service provider and returns the root
            /// Border as object; each call creates fresh elements, so instances are never shared
            /// between templated controls.
            /// </summary>
            public static object Build_12(System.IServiceProvider prov)
            {
                // The context obtained here is used for two things below: its IntermediateRoot is
                // pointed at the border, and its AvaloniaNameScope receives every PART_ name. No
                // other state from the provider is read directly in this method.
                var style = CreateContext(prov);
                // All four elements are constructed up front and only wired together afterwards.
                // The variable named template holds the Border, which is the root that gets
                // returned.
                var template = new Avalonia.Controls.Border();
                // The Grid becomes the border's single Child; the image and presenter are both
                // added to its Children, so they share one layout panel and can overlap or sit
                // side by side depending on the cells the converters assign.
                var grid = new Avalonia.Controls.Grid();
                // The Image shows ImageSource from the templated control; its width, height,
                // margin and stretch come from the ImageToggleButtonBase properties, and its grid
                // cell and alignment come from Layout.
                var image = new Avalonia.Controls.Image();
                // The ContentPresenter shows the control's Content, using the control's font,
                // foreground and text settings. It is hidden when Content is null.
                var contentPresenter = new Avalonia.Controls.Presenters.ContentPresenter();
                // The border is recorded as the context's intermediate root before BeginInit and
                // before any child is attached, so the root is already set while the rest of the
                // tree is being built.
                style.IntermediateRoot = template;
                ((System.ComponentModel.ISupportInitialize)template).BeginInit();
                ((Avalonia.Controls.Border)template).Name = "PART_TemplateRoot";
                // The local alias exists only to pass the border to Register. The name string must
                // match the one assigned just above, or lookups by name and by the element's Name
                // would disagree.
                var nameScope_0 = template;
                // Registering under PART_TemplateRoot makes the border findable by that name
                // within this template's scope. The four names registered in this method are all
                // different, so each resolves to exactly one element.
                style.AvaloniaNameScope.Register("PART_TemplateRoot", nameScope_0);
                ((Avalonia.Controls.Border)template).Bind(Avalonia.Controls.Border.BackgroundProperty, new Avalonia.Data.TemplateBinding(Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty).ProvideValue());
                ((Avalonia.Controls.Border)template).Bind(Avalonia.Controls.Border.BorderBrushProperty, new Avalonia.Data.TemplateBinding(Avalonia.Controls.Primitives.TemplatedControl.BorderBrushProperty).ProvideValue());
                ((Avalonia.Controls.Border)template).Bind(Avalonia.Controls.Border.CornerRadiusProperty, new Avalonia.Data.TemplateBinding(Avalonia.Controls.Primitives.TemplatedControl.CornerRadiusProperty).ProvideValue());
                ((Avalonia.Controls.Border)template).Bind(Avalonia.Controls.Border.BorderThicknessProperty, new Avalonia.Data.TemplateBinding(Avalonia.Controls.Primitives.TemplatedControl.BorderThicknessProperty).ProvideValue());
                ((Avalonia.Controls.Border)template).Bind(Avalonia.Layout.Layoutable.UseLayoutRoundingProperty, new Avalonia.Data.TemplateBinding(Avalonia.Layout.Layoutable.UseLayoutRoundingProperty).ProvideValue());
                ((System.ComponentModel.ISupportInitialize)grid).BeginInit();
                ((Avalonia.Controls.Border)template).Child = grid;
                ((Avalonia.Controls.Grid)grid).Name = "PART_LayoutGrid";
                // The grid's Margin is bound to the control's Padding, so padding is applied
                // inside the border edge rather than around the border. Both rows and both columns
                // are Auto, meaning the 0 passed to GridLength is ignored and each track sizes to
                // its largest child. For example, if the converters put a 24-high image in row 0
                // and 16-high content in row 1, the grid is 40 high before the margin is added.
                var nameScope_1 = grid;
                // The grid is registered as PART_LayoutGrid. Its own vertical and horizontal
                // alignment come from the control's content alignment properties, which sets where
                // the whole image-plus-content block sits inside the border.
                style.AvaloniaNameScope.Register("PART_LayoutGrid", nameScope_1);
                ((Avalonia.Controls.Grid)grid).Bind(Avalonia.Layout.Layoutable.MarginProperty, new Avalonia.Data.TemplateBinding(Avalonia.Controls.Primitives.TemplatedControl.PaddingProperty).ProvideValue());
                ((Avalonia.Controls.Grid)grid).RowDefinitions.Capacity = 2;
                ((Avalonia.Controls.Grid)grid).RowDefinitions.Add(new Avalonia.Controls.RowDefinition(new Avalonia.Controls.GridLength(0, Avalonia.Controls.GridUnitType.Auto)));
                ((Avalonia.Controls.Grid)grid).RowDefinitions.Add(new Avalonia.Controls.RowDefinition(new Avalonia.Controls.GridLength(0, Avalonia.Controls.GridUnitType.Auto)));
                ((Avalonia.Controls.Grid)grid).ColumnDefinitions.Capacity = 2;
                ((Avalonia.Controls.Grid)grid).ColumnDefinitions.Add(new Avalonia.Controls.ColumnDefinition(new Avalonia.Controls.GridLength(0, Avalonia.Controls.GridUnitType.Auto)));
                ((Avalonia.Controls.Grid)grid).ColumnDefinitions.Add(new Avalonia.Controls.ColumnDefinition(new Avalonia.Controls.GridLength(0, Avalonia.Controls.GridUnitType.Auto)));
                ((Avalonia.Controls.Grid)grid).Bind(Avalonia.Layout.Layoutable.UseLayoutRoundingProperty, new Avalonia.Data.TemplateBinding(Avalonia.Layout.Layoutable.UseLayoutRoundingProperty).ProvideValue());
                ((Avalonia.Controls.Grid)grid).Bind(Avalonia.Layout.Layoutable.VerticalAlignmentProperty, new Avalonia.Data.TemplateBinding(Avalonia.Controls.ContentControl.VerticalContentAlignmentProperty).ProvideValue());
                ((Avalonia.Controls.Grid)grid).Bind(Avalonia.Layout.Layoutable.HorizontalAlignmentProperty, new Avalonia.Data.TemplateBinding(Avalonia.Controls.ContentControl.HorizontalContentAlignmentProperty).ProvideValue());
                ((System.ComponentModel.ISupportInitialize)image).BeginInit();
                ((Avalonia.Controls.Grid)grid).Children.Add(image);
                ((Avalonia.Controls.Image)image).Name = "PART_Image";
                // Alias for registering the image under the name set just above.
                var nameScope_2 = image;
                // The image's Grid.Row, RowSpan, Column and ColumnSpan all bind to the same Layout
                // property through ControlConverters.ImageButtonLayout. Only the
                // ConverterParameter changes, and it selects which of the four values the
                // converter produces. Alignment uses separate vertical and horizontal converters,
                // which also read Layout, with image-specific parameters.
                style.AvaloniaNameScope.Register("PART_Image", nameScope_2);
                ((Avalonia.Controls.Image)image).Bind(Avalonia.Controls.Image.SourceProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ImageToggleButton.ImageSourceProperty).ProvideValue());
                ((Avalonia.Controls.Image)image).Bind(Avalonia.Layout.Layoutable.WidthProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ImageToggleButtonBase.ImageWidthProperty).ProvideValue());
                ((Avalonia.Controls.Image)image).Bind(Avalonia.Layout.Layoutable.HeightProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ImageToggleButtonBase.ImageHeightProperty).ProvideValue());
                ((Avalonia.Controls.Image)image).Bind(Avalonia.Layout.Layoutable.MarginProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ImageToggleButtonBase.ImageMarginProperty).ProvideValue());
                ((Avalonia.Controls.Image)image).Bind(Avalonia.Controls.Image.StretchProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ImageToggleButtonBase.ImageStretchProperty).ProvideValue());
                ((Avalonia.Controls.Image)image).Bind(Avalonia.Controls.Grid.RowProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ImageToggleButtonBase.LayoutProperty) { Converter = Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonLayout, ConverterParameter = Sytazo.GurnetUi.Converters.ImageButtonLayoutConverter.ImageGridRowParameter }.ProvideValue());
                ((Avalonia.Controls.Image)image).Bind(Avalonia.Controls.Grid.RowSpanProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ImageToggleButtonBase.LayoutProperty) { Converter = Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonLayout, ConverterParameter = Sytazo.GurnetUi.Converters.ImageButtonLayoutConverter.ImageGridRowSpanParameter }.ProvideValue());
                ((Avalonia.Controls.Image)image).Bind(Avalonia.Controls.Grid.ColumnProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ImageToggleButtonBase.LayoutProperty) { Converter = Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonLayout, ConverterParameter = Sytazo.GurnetUi.Converters.ImageButtonLayoutConverter.ImageGridColumnParameter }.ProvideValue());
                ((Avalonia.Controls.Image)image).Bind(Avalonia.Controls.Grid.ColumnSpanProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ImageToggleButtonBase.LayoutProperty) { Converter = Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonLayout, ConverterParameter = Sytazo.GurnetUi.Converters.ImageButtonLayoutConverter.ImageGridColumnSpanParameter }.ProvideValue());
                ((Avalonia.Controls.Image)image).Bind(Avalonia.Layout.Layoutable.VerticalAlignmentProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ImageToggleButtonBase.LayoutProperty) { Converter = Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonVerticalAlignment, ConverterParameter = Sytazo.GurnetUi.Converters.ImageButtonVerticalAlignmentConverter.ImageVerticalAlignmentParameter }.ProvideValue());
                ((Avalonia.Controls.Image)image).Bind(Avalonia.Layout.Layoutable.HorizontalAlignmentProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ImageToggleButtonBase.LayoutProperty) { Converter = Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonHorizontalAlignment, ConverterParameter = Sytazo.GurnetUi.Converters.ImageButtonHorizontalAlignmentConverter.ImageHorizontalAlignmentParameter }.ProvideValue());
                ((System.ComponentModel.ISupportInitialize)image).EndInit();
                ((System.ComponentModel.ISupportInitialize)contentPresenter).BeginInit();
                ((Avalonia.Controls.Grid)grid).Children.Add(contentPresenter);
                ((Avalonia.Controls.Presenters.ContentPresenter)contentPresenter).Name = "PART_Content";
                // Alias for registering the presenter under the name set just above.
                var nameScope_3 = contentPresenter;
                // The presenter is registered as PART_Content. Its grid placement uses the same
                // converters as the image, but with the Content* parameters, so a single Layout
                // value positions the image and the content relative to each other.
                style.AvaloniaNameScope.Register("PART_Content", nameScope_3);
                // Content is the only property here set through the XamlDynamicSetters.Bind_0
                // helper with an explicit BindingPriority.Template; every other binding in this
                // method calls Bind on the element directly. IsVisible is derived from the same
                // Content value through ObjectConverters.IsNotNull, so a null Content hides the
                // presenter and its Auto row and column can shrink to zero.
                XamlDynamicSetters.Bind_0(contentPresenter, Avalonia.Data.BindingPriority.Template, new Avalonia.Data.TemplateBinding(Avalonia.Controls.ContentControl.ContentProperty).ProvideValue());
                ((Avalonia.Controls.Presenters.ContentPresenter)contentPresenter).Bind(Avalonia.Layout.Layoutable.MarginProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ImageToggleButtonBase.ContentMarginProperty).ProvideValue());
                ((Avalonia.Controls.Presenters.ContentPresenter)contentPresenter).Bind(Avalonia.Controls.Presenters.ContentPresenter.FontSizeProperty, new Avalonia.Data.TemplateBinding(Avalonia.Controls.Primitives.TemplatedControl.FontSizeProperty).ProvideValue());
                ((Avalonia.Controls.Presenters.ContentPresenter)contentPresenter).Bind(Avalonia.Controls.Presenters.ContentPresenter.FontStyleProperty, new Avalonia.Data.TemplateBinding(Avalonia.Controls.Primitives.TemplatedControl.FontStyleProperty).ProvideValue());
                ((Avalonia.Controls.Presenters.ContentPresenter)contentPresenter).Bind(Avalonia.Controls.Presenters.ContentPresenter.FontFamilyProperty, new Avalonia.Data.TemplateBinding(Avalonia.Controls.Primitives.TemplatedControl.FontFamilyProperty).ProvideValue());
                ((Avalonia.Controls.Presenters.ContentPresenter)contentPresenter).Bind(Avalonia.Controls.Presenters.ContentPresenter.FontWeightProperty, new Avalonia.Data.TemplateBinding(Avalonia.Controls.Primitives.TemplatedControl.FontWeightProperty).ProvideValue());
                ((Avalonia.Controls.Presenters.ContentPresenter)contentPresenter).Bind(Avalonia.Controls.Presenters.ContentPresenter.FontStretchProperty, new Avalonia.Data.TemplateBinding(Avalonia.Controls.Primitives.TemplatedControl.FontStretchProperty).ProvideValue());
                ((Avalonia.Controls.Presenters.ContentPresenter)contentPresenter).Bind(Avalonia.Controls.Presenters.ContentPresenter.ForegroundProperty, new Avalonia.Data.TemplateBinding(Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty).ProvideValue());
                ((Avalonia.Controls.Presenters.ContentPresenter)contentPresenter).Bind(Avalonia.Controls.Presenters.ContentPresenter.LineHeightProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ToggleButton.LineHeightProperty).ProvideValue());
                ((Avalonia.Controls.Presenters.ContentPresenter)contentPresenter).Bind(Avalonia.Controls.Presenters.ContentPresenter.TextTrimmingProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ToggleButton.TextTrimmingProperty).ProvideValue());
                ((Avalonia.Controls.Presenters.ContentPresenter)contentPresenter).Bind(Avalonia.Controls.Presenters.ContentPresenter.TextWrappingProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ToggleButton.TextWrappingProperty).ProvideValue());
                ((Avalonia.Controls.Presenters.ContentPresenter)contentPresenter).Bind(Avalonia.Controls.Presenters.ContentPresenter.TextAlignmentProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ToggleButton.TextAlignmentProperty).ProvideValue());
                ((Avalonia.Controls.Presenters.ContentPresenter)contentPresenter).Bind(Avalonia.Controls.Presenters.ContentPresenter.ContentTemplateProperty, new Avalonia.Data.TemplateBinding(Avalonia.Controls.ContentControl.ContentTemplateProperty).ProvideValue());
                ((Avalonia.Controls.Presenters.ContentPresenter)contentPresenter).Bind(Avalonia.Visual.IsVisibleProperty, new Avalonia.Data.TemplateBinding(Avalonia.Controls.ContentControl.ContentProperty) { Converter = Avalonia.Data.Converters.ObjectConverters.IsNotNull }.ProvideValue());
                ((Avalonia.Controls.Presenters.ContentPresenter)contentPresenter).Bind(Avalonia.Controls.Grid.RowProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ImageToggleButtonBase.LayoutProperty) { Converter = Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonLayout, ConverterParameter = Sytazo.GurnetUi.Converters.ImageButtonLayoutConverter.ContentGridRowParameter }.ProvideValue());
                ((Avalonia.Controls.Presenters.ContentPresenter)contentPresenter).Bind(Avalonia.Controls.Grid.RowSpanProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ImageToggleButtonBase.LayoutProperty) { Converter = Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonLayout, ConverterParameter = Sytazo.GurnetUi.Converters.ImageButtonLayoutConverter.ContentGridRowSpanParameter }.ProvideValue());
                ((Avalonia.Controls.Presenters.ContentPresenter)contentPresenter).Bind(Avalonia.Controls.Grid.ColumnProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ImageToggleButtonBase.LayoutProperty) { Converter = Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonLayout, ConverterParameter = Sytazo.GurnetUi.Converters.ImageButtonLayoutConverter.ContentGridColumnParameter }.ProvideValue());
                ((Avalonia.Controls.Presenters.ContentPresenter)contentPresenter).Bind(Avalonia.Controls.Grid.ColumnSpanProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ImageToggleButtonBase.LayoutProperty) { Converter = Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonLayout, ConverterParameter = Sytazo.GurnetUi.Converters.ImageButtonLayoutConverter.ContentGridColumnSpanParameter }.ProvideValue());
                ((Avalonia.Controls.Presenters.ContentPresenter)contentPresenter).Bind(Avalonia.Layout.Layoutable.VerticalAlignmentProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ImageToggleButtonBase.LayoutProperty) { Converter = Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonVerticalAlignment, ConverterParameter = Sytazo.GurnetUi.Converters.ImageButtonVerticalAlignmentConverter.ContentVerticalAlignmentParameter }.ProvideValue());
                ((Avalonia.Controls.Presenters.ContentPresenter)contentPresenter).Bind(Avalonia.Layout.Layoutable.HorizontalAlignmentProperty, new Avalonia.Data.TemplateBinding(Sytazo.GurnetUi.Controls.ImageToggleButtonBase.LayoutProperty) { Converter = Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonHorizontalAlignment, ConverterParameter = Sytazo.GurnetUi.Converters.ImageButtonHorizontalAlignmentConverter.ContentHorizontalAlignmentParameter }.ProvideValue());
                ((System.ComponentModel.ISupportInitialize)contentPresenter).EndInit();
                ((System.ComponentModel.ISupportInitialize)grid).EndInit();
                ((System.ComponentModel.ISupportInitialize)template).EndInit();
                // Returned only after all three EndInit calls have run in inner-to-outer order.
                // Returning earlier, or ending the border before its children, would hand out a
                // tree whose elements were still inside BeginInit.
                return template;
            }
        }
    }
}
