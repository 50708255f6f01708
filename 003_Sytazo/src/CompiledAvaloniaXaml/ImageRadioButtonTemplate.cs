/*
 * Builds the visual tree of a control template for an image radio button and returns its root. A
 * Border takes the templated control's background, brush, corner radius and thickness. Inside it,
 * a Grid of two Auto rows and two Auto columns, inset by the control's Padding, holds an Image and
 * a ContentPresenter. Apart from names and grid definitions, every property is set from a template
 * binding to the templated parent. The cell, span and alignment of both children all come from one
 * Layout value, run through converters with different parameters. Each element is added to its
 * parent, then named, registered in the shared name scope, bound and closed with EndInit,
 * innermost first.
 */
namespace CompiledAvaloniaXaml
{
    public partial class AvaloniaResources
    {
        private partial class XamlClosure_6
        {
            /// <summary>
            /// Takes a service provider and builds a context from it through CreateContext. That
            /// context's IntermediateRoot and AvaloniaNameScope are used by every later step, so it
            /// must exist before any element is created. The method returns the Border root typed
            /// as object.
            /// </summary>
            public static global::System.Object Build_18(global::System.IServiceProvider p)
            {
                var obj = CreateContext(p);
                // The root Border is stored on the context as IntermediateRoot before any child is
                // built, then read back as a Border for the steps below.
                obj.IntermediateRoot = new global::Avalonia.Controls.Border();
                global::Avalonia.Controls.Border rootObject0 = (global::Avalonia.Controls.Border) obj.IntermediateRoot;
                ((global::System.ComponentModel.ISupportInitialize)rootObject0).BeginInit();
                // The Name and the name scope entry use the same string, so looking up
                // PART_TemplateRoot in this scope finds this Border; the grid, image and presenter
                // follow the same pattern with their own names.
                rootObject0.Name = "PART_TemplateRoot";
                global::Avalonia.Controls.Border __x0 = rootObject0;
                obj.AvaloniaNameScope.Register("PART_TemplateRoot", __x0);
                global::Avalonia.Controls.Border target137 = rootObject0;
                // Bindings on the Border go through its AvaloniaObject view, the type that
                // declares Bind.
                var target138 = (global::Avalonia.AvaloniaObject) (target137);
                {
                    // Each TemplateBinding reads the named property of the templated parent, so
                    // changing Background, BorderBrush, CornerRadius or BorderThickness on the
                    // radio button restyles this Border without rebuilding the tree.
                    target138.Bind(global::Avalonia.Controls.Border.BackgroundProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty).ProvideValue());
                    target138.Bind(global::Avalonia.Controls.Border.BorderBrushProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BorderBrushProperty).ProvideValue());
                    target138.Bind(global::Avalonia.Controls.Border.CornerRadiusProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.CornerRadiusProperty).ProvideValue());
                    target138.Bind(global::Avalonia.Controls.Border.BorderThicknessProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BorderThicknessProperty).ProvideValue());
                    // UseLayoutRounding is bound here and again on the grid, so both layers follow
                    // the parent's setting.
                    target138.Bind(global::Avalonia.Layout.Layoutable.UseLayoutRoundingProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Layout.Layoutable.UseLayoutRoundingProperty).ProvideValue());
                    global::Avalonia.Controls.Border target139 = (global::Avalonia.Controls.Border)target138;
                    // The grid holding image and content becomes the Border's only Child, and it
                    // is attached before its rows, columns or bindings are set.
                    global::Avalonia.Controls.Grid layoutGrid = new global::Avalonia.Controls.Grid();
                    global::Avalonia.Controls.Grid rootObject1 = layoutGrid;
                    ((global::System.ComponentModel.ISupportInitialize)layoutGrid).BeginInit();
                    target139.Child = layoutGrid;
                    global::Avalonia.Controls.Grid target140 = rootObject1;
                    global::Avalonia.Controls.Grid target141 = rootObject1;
                    rootObject1.Name = "PART_LayoutGrid";
                    global::Avalonia.Controls.Grid __x1 = rootObject1;
                    obj.AvaloniaNameScope.Register("PART_LayoutGrid", __x1);
                    // The parent's Padding is applied as the grid's Margin, which insets the image
                    // and content from the border. For example, Padding 4 leaves a gap of 4 units
                    // on each side, inside the border thickness.
                    target141.Bind(global::Avalonia.Layout.Layoutable.MarginProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.PaddingProperty).ProvideValue());
                    global::Avalonia.Controls.RowDefinitions rowDefinitions = new global::Avalonia.Controls.RowDefinitions();
                    // Two Auto rows and two Auto columns each size to their largest visible child,
                    // so a cell with nothing visible in it takes no space. This lets the same grid
                    // serve whatever placement the Layout converters choose. Capacity 2 only
                    // presizes the list.
                    rowDefinitions.Capacity = 2;
                    rowDefinitions.Add(new global::Avalonia.Controls.RowDefinition(new global::Avalonia.Controls.GridLength(0, global::Avalonia.Controls.GridUnitType.Auto)));
                    rowDefinitions.Add(new global::Avalonia.Controls.RowDefinition(new global::Avalonia.Controls.GridLength(0, global::Avalonia.Controls.GridUnitType.Auto)));
                    target140.RowDefinitions = rowDefinitions;
                    global::Avalonia.Controls.ColumnDefinitions columnDefinitions = new global::Avalonia.Controls.ColumnDefinitions();
                    columnDefinitions.Capacity = 2;
                    columnDefinitions.Add(new global::Avalonia.Controls.ColumnDefinition(new global::Avalonia.Controls.GridLength(0, global::Avalonia.Controls.GridUnitType.Auto)));
                    columnDefinitions.Add(new global::Avalonia.Controls.ColumnDefinition(new global::Avalonia.Controls.GridLength(0, global::Avalonia.Controls.GridUnitType.Auto)));
                    target140.ColumnDefinitions = columnDefinitions;
                    target141.Bind(global::Avalonia.Layout.Layoutable.UseLayoutRoundingProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Layout.Layoutable.UseLayoutRoundingProperty).ProvideValue());
                    // The grid's own alignment comes from the parent's content alignment, so image
                    // and content move as one block inside the border; each child's alignment
                    // within its cell is set separately below.
                    target141.Bind(global::Avalonia.Layout.Layoutable.VerticalAlignmentProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.ContentControl.VerticalContentAlignmentProperty).ProvideValue());
                    target141.Bind(global::Avalonia.Layout.Layoutable.HorizontalAlignmentProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.ContentControl.HorizontalContentAlignmentProperty).ProvideValue());
                    global::Avalonia.Controls.Controls imageParentChildren = target141.Children;
                    // The Image is added to the grid's Children before its name and bindings are
                    // set; the image goes in first and the presenter second.
                    global::Avalonia.Controls.Image image = new global::Avalonia.Controls.Image();
                    global::Avalonia.Controls.Image rootObject2 = image;
                    ((global::System.ComponentModel.ISupportInitialize)image).BeginInit();
                    imageParentChildren.Add((global::Avalonia.Controls.Image)(image));
                    global::Avalonia.Controls.Image target142 = rootObject2;
                    global::Avalonia.Controls.Image target143 = rootObject2;
                    rootObject2.Name = "PART_Image";
                    global::Avalonia.Controls.Image __x2 = rootObject2;
                    obj.AvaloniaNameScope.Register("PART_Image", __x2);
                    // Source comes from ImageSourceProperty declared on ImageRadioButton, while
                    // the size, margin and stretch bindings that follow read properties declared
                    // on ImageRadioButtonBase.
                    target143.Bind(global::Avalonia.Controls.Image.SourceProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.ImageRadioButton.ImageSourceProperty).ProvideValue());
                    // Width and Height follow ImageWidth and ImageHeight, and Stretch decides how
                    // the picture fills that box.
                    target143.Bind(global::Avalonia.Layout.Layoutable.WidthProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.ImageWidthProperty).ProvideValue());
                    target143.Bind(global::Avalonia.Layout.Layoutable.HeightProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.ImageHeightProperty).ProvideValue());
                    target143.Bind(global::Avalonia.Layout.Layoutable.MarginProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.ImageMarginProperty).ProvideValue());
                    target143.Bind(global::Avalonia.Controls.Image.StretchProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.ImageStretchProperty).ProvideValue());
                    // Row, RowSpan, Column and ColumnSpan are all produced from the same Layout
                    // value by the ImageButtonLayout converter. Only ConverterParameter changes,
                    // choosing which number to return for the image. Changing Layout therefore
                    // moves the image in one step. The presenter below uses the same converter
                    // with its own Content parameters, so both placements shift together.
                    target143.Bind(global::Avalonia.Controls.Grid.RowProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.LayoutProperty) { Converter = global::Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonLayout, ConverterParameter = global::Sytazo.GurnetUi.Converters.ImageButtonLayoutConverter.ImageGridRowParameter }.ProvideValue());
                    target143.Bind(global::Avalonia.Controls.Grid.RowSpanProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.LayoutProperty) { Converter = global::Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonLayout, ConverterParameter = global::Sytazo.GurnetUi.Converters.ImageButtonLayoutConverter.ImageGridRowSpanParameter }.ProvideValue());
                    target143.Bind(global::Avalonia.Controls.Grid.ColumnProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.LayoutProperty) { Converter = global::Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonLayout, ConverterParameter = global::Sytazo.GurnetUi.Converters.ImageButtonLayoutConverter.ImageGridColumnParameter }.ProvideValue());
                    target143.Bind(global::Avalonia.Controls.Grid.ColumnSpanProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.LayoutProperty) { Converter = global::Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonLayout, ConverterParameter = global::Sytazo.GurnetUi.Converters.ImageButtonLayoutConverter.ImageGridColumnSpanParameter }.ProvideValue());
                    // The image's alignment inside its cell is also derived from Layout, through
                    // separate vertical and horizontal converters with image-specific parameters.
                    target143.Bind(global::Avalonia.Layout.Layoutable.VerticalAlignmentProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.LayoutProperty) { Converter = global::Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonVerticalAlignment, ConverterParameter = global::Sytazo.GurnetUi.Converters.ImageButtonVerticalAlignmentConverter.ImageVerticalAlignmentParameter }.ProvideValue());
                    target143.Bind(global::Avalonia.Layout.Layoutable.HorizontalAlignmentProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.LayoutProperty) { Converter = global::Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonHorizontalAlignment, ConverterParameter = global::Sytazo.GurnetUi.Converters.ImageButtonHorizontalAlignmentConverter.ImageHorizontalAlignmentParameter }.ProvideValue());
                    ((global::System.ComponentModel.ISupportInitialize)image).EndInit();
                    global::Avalonia.Controls.Controls contentParentChildren = target141.Children;
                    // The ContentPresenter is added as the grid's second child and shows the radio
                    // button's Content.
                    global::Avalonia.Controls.Presenters.ContentPresenter contentPresenter = new global::Avalonia.Controls.Presenters.ContentPresenter();
                    global::Avalonia.Controls.Presenters.ContentPresenter rootObject3 = contentPresenter;
                    ((global::System.ComponentModel.ISupportInitialize)contentPresenter).BeginInit();
                    contentParentChildren.Add((global::Avalonia.Controls.Presenters.ContentPresenter)(contentPresenter));
                    global::Avalonia.Controls.Presenters.ContentPresenter target144 = rootObject3;
                    global::Avalonia.Controls.Presenters.ContentPresenter target145 = rootObject3;
                    rootObject3.Name = "PART_Content";
                    global::Avalonia.Controls.Presenters.ContentPresenter __x3 = rootObject3;
                    obj.AvaloniaNameScope.Register("PART_Content", __x3);
                    // Content is applied by passing priority value 2 and the binding to bg, rather
                    // than through Bind like every other binding in this method. The binding
                    // itself still reads ContentProperty from the templated parent.
                    XamlDynamicSetters.bg(target145, (global::Avalonia.Data.BindingPriority)2, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.ContentControl.ContentProperty).ProvideValue());
                    // ContentMargin is separate from ImageMargin, so spacing around the text and
                    // around the image can be set independently.
                    target145.Bind(global::Avalonia.Layout.Layoutable.MarginProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.ContentMarginProperty).ProvideValue());
                    // Font size, style, family, weight and stretch are forwarded one by one from
                    // the templated parent, so text content matches the button's font.
                    target145.Bind(global::Avalonia.Controls.Presenters.ContentPresenter.FontSizeProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.FontSizeProperty).ProvideValue());
                    target145.Bind(global::Avalonia.Controls.Presenters.ContentPresenter.FontStyleProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.FontStyleProperty).ProvideValue());
                    target145.Bind(global::Avalonia.Controls.Presenters.ContentPresenter.FontFamilyProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.FontFamilyProperty).ProvideValue());
                    target145.Bind(global::Avalonia.Controls.Presenters.ContentPresenter.FontWeightProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.FontWeightProperty).ProvideValue());
                    target145.Bind(global::Avalonia.Controls.Presenters.ContentPresenter.FontStretchProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.FontStretchProperty).ProvideValue());
                    target145.Bind(global::Avalonia.Controls.Presenters.ContentPresenter.ForegroundProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty).ProvideValue());
                    // Line height, trimming, wrapping and text alignment are read from properties
                    // declared on RadioButton rather than on ImageRadioButtonBase.
                    target145.Bind(global::Avalonia.Controls.Presenters.ContentPresenter.LineHeightProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.RadioButton.LineHeightProperty).ProvideValue());
                    target145.Bind(global::Avalonia.Controls.Presenters.ContentPresenter.TextTrimmingProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.RadioButton.TextTrimmingProperty).ProvideValue());
                    target145.Bind(global::Avalonia.Controls.Presenters.ContentPresenter.TextWrappingProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.RadioButton.TextWrappingProperty).ProvideValue());
                    target145.Bind(global::Avalonia.Controls.Presenters.ContentPresenter.TextAlignmentProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.RadioButton.TextAlignmentProperty).ProvideValue());
                    // ContentTemplate is forwarded so that a data template set on the button
                    // decides how non-control content is shown.
                    target145.Bind(global::Avalonia.Controls.Presenters.ContentPresenter.ContentTemplateProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.ContentControl.ContentTemplateProperty).ProvideValue());
                    // IsNotNull keeps the presenter visible only while Content is non-null. When
                    // Content is null, the presenter is hidden and measures to zero, so its Auto
                    // row and column do not grow for it and an image-only button has no empty text
                    // area.
                    target145.Bind(global::Avalonia.Visual.IsVisibleProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.ContentControl.ContentProperty) { Converter = global::Avalonia.Data.Converters.ObjectConverters.IsNotNull }.ProvideValue());
                    // Content placement uses the same Layout converter as the image but with the
                    // Content parameter set, so one Layout value fixes both cells. The span
                    // bindings let either part stretch across both rows or both columns whenever
                    // the converter returns 2.
                    target145.Bind(global::Avalonia.Controls.Grid.RowProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.LayoutProperty) { Converter = global::Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonLayout, ConverterParameter = global::Sytazo.GurnetUi.Converters.ImageButtonLayoutConverter.ContentGridRowParameter }.ProvideValue());
                    target145.Bind(global::Avalonia.Controls.Grid.RowSpanProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.LayoutProperty) { Converter = global::Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonLayout, ConverterParameter = global::Sytazo.GurnetUi.Converters.ImageButtonLayoutConverter.ContentGridRowSpanParameter }.ProvideValue());
                    target145.Bind(global::Avalonia.Controls.Grid.ColumnProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.LayoutProperty) { Converter = global::Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonLayout, ConverterParameter = global::Sytazo.GurnetUi.Converters.ImageButtonLayoutConverter.ContentGridColumnParameter }.ProvideValue());
                    target145.Bind(global::Avalonia.Controls.Grid.ColumnSpanProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.LayoutProperty) { Converter = global::Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonLayout, ConverterParameter = global::Sytazo.GurnetUi.Converters.ImageButtonLayoutConverter.ContentGridColumnSpanParameter }.ProvideValue());
                    // Content alignment inside its cell comes from Layout through the same two
                    // alignment converters, using the content parameters.
                    target145.Bind(global::Avalonia.Layout.Layoutable.VerticalAlignmentProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.LayoutProperty) { Converter = global::Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonVerticalAlignment, ConverterParameter = global::Sytazo.GurnetUi.Converters.ImageButtonVerticalAlignmentConverter.ContentVerticalAlignmentParameter }.ProvideValue());
                    target145.Bind(global::Avalonia.Layout.Layoutable.HorizontalAlignmentProperty, new global::Avalonia.Data.TemplateBinding(global::Sytazo.GurnetUi.Controls.ImageRadioButtonBase.LayoutProperty) { Converter = global::Sytazo.GurnetUi.Converters.ControlConverters.ImageButtonHorizontalAlignment, ConverterParameter = global::Sytazo.GurnetUi.Converters.ImageButtonHorizontalAlignmentConverter.ContentHorizontalAlignmentParameter }.ProvideValue());
                    ((global::System.ComponentModel.ISupportInitialize)contentPresenter).EndInit();
                    ((global::System.ComponentModel.ISupportInitialize)layoutGrid).EndInit();
                    ((global::System.ComponentModel.ISupportInitialize)target138).EndInit();
                }
                // By this point EndInit has run on the image, the presenter, the grid and then the
                // Border, so each child closes before its parent; the Border is returned as the
                // template root.
                return rootObject0;
            }
        }
    }
}
