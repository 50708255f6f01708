/*
 * Builds in code the zoom-in icon and three control templates for this partial view. The icon is a
 * drawing of a lens, a handle and a plus sign, each stroked with its own pen. Each template
 * factory takes the templated parent and a name scope, and returns a new control tree. That tree's
 * content, background, font size and foreground follow the parent through TemplateBinding. Each
 * element's setup is wrapped in BeginInit/EndInit so its properties are applied together when
 * initialization ends.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;

namespace JalviRa.UI.SideBars.Views.SideModules;

public partial class EasiObservationView
{
    /// <summary>
    /// Makes a new pen on each call, so no two drawings share one instance. The pen is opaque, 0.75
    /// wide, with round caps and joins to suit the small 12-unit icon.
    /// </summary>
    private static Pen CreateIconPen()
    {
        return new Pen
        {
            Brush = new ImmutableSolidColorBrush(0xFF171A19),
            Thickness = 0.75,
            LineCap = PenLineCap.Round,
            LineJoin = PenLineJoin.Round,
            MiterLimit = 1d
        };
    }

    private static DrawingImage CreateZoomInIcon()
    {
        var image = new DrawingImage();
        var root = new DrawingGroup();
        var icon = new DrawingGroup();

        // This fully transparent 12x12 rectangle fixes the drawing's bounds at 0..12. Without it,
        // the bounds would shrink to the strokes, which span roughly 1.5 to 10.5.
        icon.Children.Add(new GeometryDrawing
        {
            Brush = new ImmutableSolidColorBrush(0x00FFFFFF),
            Geometry = new RectangleGeometry { Rect = Rect.Parse("0,0,12,12") }
        });
        // Draws the lens circle, centred at 5.75,5.75 with radius 4.25, as four arc segments.
        icon.Children.Add(new GeometryDrawing
        {
            Pen = CreateIconPen(),
            Geometry = new PathGeometry { Figures = PathFigures.Parse("M10,5.75C10,8.09721 8.09721,10 5.75,10 3.40279,10 1.5,8.09721 1.5,5.75 1.5,3.40279 3.40279,1.5 5.75,1.5 8.09721,1.5 10,3.40279 10,5.75z") }
        });
        // Draws the handle, a short diagonal running outward from just past the lens's lower-right
        // edge.
        icon.Children.Add(new GeometryDrawing
        {
            Pen = CreateIconPen(),
            Geometry = new PathGeometry { Figures = PathFigures.Parse("M9,9L10.5,10.5") }
        });
        // Draws the plus sign. From the lens centre, each arm runs about 1.5 units in each
        // direction along both axes.
        icon.Children.Add(new GeometryDrawing
        {
            Pen = CreateIconPen(),
            Geometry = new PathGeometry { Figures = PathFigures.Parse("M4.2525,5.7475L5.75,5.7475 M5.75,5.7475L7.2525,5.7475 M5.75,5.7475L5.75,7.25 M5.75,5.7475L5.75,4.25") }
        });

        root.Children.Add(icon);
        image.Drawing = root;
        return image;
    }

    /// <summary>
    /// Centres the content. Alignment is set at Template priority, so a local value on the
    /// presenter still overrides it.
    /// </summary>
    private static Control CreateContentPresenterTemplate(TemplatedControl parent, INameScope scope)
    {
        var presenter = new ContentPresenter();
        presenter.BeginInit();
        presenter.Bind(ContentPresenter.ContentProperty, (IBinding)new TemplateBinding(ContentControl.ContentProperty));
        presenter.Bind(ContentPresenter.BackgroundProperty, (IBinding)new TemplateBinding(TemplatedControl.BackgroundProperty));
        presenter.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
        presenter.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
        presenter.EndInit();
        return presenter;
    }

    /// <summary>
    /// Registers the Border and the TextBlock in the scope under their names, so they can be found
    /// by name. Content goes to TextBlock.Text, so it is shown as text and not as a child control.
    /// </summary>
    private static Control CreateRoundedTextTemplate(TemplatedControl parent, INameScope scope)
    {
        var border = new Border();
        border.BeginInit();
        border.Name = "Border";
        scope.Register("Border", border);
        border.SetValue(Border.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 0d), BindingPriority.Template);
        border.SetValue(Border.CornerRadiusProperty, new CornerRadius(8d, 8d, 8d, 8d), BindingPriority.Template);
        border.Bind(Border.BackgroundProperty, (IBinding)new TemplateBinding(TemplatedControl.BackgroundProperty));

        var grid = new Grid();
        grid.BeginInit();
        // The grid and the text block are attached while still inside their BeginInit blocks. The
        // tree is complete before any EndInit runs.
        border.Child = grid;

        var textBlock = new TextBlock();
        textBlock.BeginInit();
        grid.Children.Add(textBlock);
        textBlock.Name = "ContentTextBlock";
        scope.Register("ContentTextBlock", textBlock);
        textBlock.Bind(TextBlock.TextProperty, (IBinding)new TemplateBinding(ContentControl.ContentProperty));
        textBlock.Bind(TextBlock.FontSizeProperty, (IBinding)new TemplateBinding(TemplatedControl.FontSizeProperty));
        textBlock.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
        textBlock.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
        textBlock.Bind(TextBlock.ForegroundProperty, (IBinding)new TemplateBinding(TemplatedControl.ForegroundProperty));
        textBlock.EndInit();

        // Ends initialization from the innermost element outward, matching the order of the
        // BeginInit calls.
        grid.EndInit();
        border.EndInit();
        return border;
    }

    /// <summary>
    /// The grid fills the control and takes the parent's background, so the whole area is painted.
    /// Only the content is centred.
    /// </summary>
    private static Control CreateCenteredContentTemplate(TemplatedControl parent, INameScope scope)
    {
        var grid = new Grid();
        grid.BeginInit();
        grid.Bind(Panel.BackgroundProperty, (IBinding)new TemplateBinding(TemplatedControl.BackgroundProperty));

        var presenter = new ContentPresenter();
        presenter.BeginInit();
        grid.Children.Add(presenter);
        presenter.Bind(ContentPresenter.ContentProperty, (IBinding)new TemplateBinding(ContentControl.ContentProperty));
        presenter.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
        presenter.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
        presenter.EndInit();

        grid.EndInit();
        return grid;
    }
}
