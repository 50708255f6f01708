/*
 * Scales its children from design units to the current screen. The factor is the screen's height
 * in device-independent units divided by a reference pixel height, applied to each child as a
 * ScaleTransform, while children are measured and arranged at their unscaled design size.
 * UpdateScaledLayout, run when the panel attaches to the visual tree, sets the scale and the
 * panel's own Width and Height. Each measure pass then reports the scaled size to UpdateClientSize
 * subscribers or, when there are none, writes it straight to Window. Window must be set before
 * attachment, or the screen lookup throws.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;
using DotNetCampus.Logging;
using System;
using System.Diagnostics.CodeAnalysis;

// ReSharper disable LocalizableElement

namespace JalviRa.UI.Utils;

/// <summary>
/// 按设计尺寸和参考屏幕高度缩放子元素的面板。<see cref="DesignWidth"/> 和 <see cref="DesignHeight"/> 为设计尺寸，与最终显示的尺寸有一定的换算关系。
/// 换算公式为：设计尺寸 * <see cref="ChildrenScale"/> = 最终显示的尺寸。
/// </summary>
public class ScaleByDesignControl : Panel
{
    public static readonly DirectProperty<ScaleByDesignControl, Window?> WindowProperty =
        AvaloniaProperty.RegisterDirect<ScaleByDesignControl, Window?>(
            nameof(Window),
            x => x.Window,
            (x, v) => x.Window = v);

    /// <summary>
    /// 用于获取屏幕的窗口；未订阅 <see cref="UpdateClientSize"/> 时，也会直接调整此窗口的尺寸。
    /// </summary>
    public Window? Window
    {
        get => _window;
        [param: DisallowNull] set => SetAndRaise(WindowProperty, ref _window, value);
    }

    private Window? _window = null;

    public static readonly StyledProperty<double> DesignWidthProperty =
        AvaloniaProperty.Register<ScaleByDesignControl, double>(
            nameof(DesignWidth), double.NaN);


    /// <summary>
    /// 设计宽度。
    /// </summary>
    public double DesignWidth
    {
        get => GetValue(DesignWidthProperty);
        set => SetValue(DesignWidthProperty, value);
    }


    public static readonly StyledProperty<double> DesignHeightProperty =
        AvaloniaProperty.Register<ScaleByDesignControl, double>(
            nameof(DesignHeight), double.NaN);

    /// <summary>
    /// 设计高度。
    /// </summary>
    public double DesignHeight
    {
        get => GetValue(DesignHeightProperty);
        set => SetValue(DesignHeightProperty, value);
    }

    public static readonly StyledProperty<int> DesignScreenPixelHeightProperty =
        AvaloniaProperty.Register<ScaleByDesignControl, int>(
            nameof(DesignScreenPixelHeight), 1080);

    /// <summary>
    /// 设计像素的参考屏幕竖屏分辨率，默认为 1080P。
    /// </summary>
    public int DesignScreenPixelHeight
    {
        get => GetValue(DesignScreenPixelHeightProperty);
        set => SetValue(DesignScreenPixelHeightProperty, value);
    }

    public static readonly StyledProperty<SizeToContent> SizeToContentProperty =
        AvaloniaProperty.Register<ScaleByDesignControl, SizeToContent>(
            nameof(SizeToContent), SizeToContent.Manual);

    /// <inheritdoc cref="Window.SizeToContent"/>
    public SizeToContent SizeToContent
    {
        get => GetValue(SizeToContentProperty);
        set => SetValue(SizeToContentProperty, value);
    }

    /// <summary>
    /// Read-only to outside code; the private setter goes through ApplyScaleToChildren, so the
    /// children and the change notification stay in step.
    /// </summary>
    public static readonly DirectProperty<ScaleByDesignControl, double> ChildrenScaleProperty =
        AvaloniaProperty.RegisterDirect<ScaleByDesignControl, double>(
            nameof(ChildrenScale),
            x => x.ChildrenScale);

    /// <summary>
    /// 子元素的缩放比例。
    /// </summary>
    public double ChildrenScale
    {
        get => _childrenScale;
        private set => ApplyScaleToChildren(value);
    }

    private double _childrenScale = 1.0;

    /// <summary>
    /// When it has any subscriber, measured sizes go to it instead of being written to Window.
    /// </summary>
    public event Action<Size>? UpdateClientSize;

    /// <summary>
    /// 构造函数。
    /// </summary>
    public ScaleByDesignControl()
    {
        AttachedToVisualTree += OnAttachedToVisualTree;
    }

    private void OnAttachedToVisualTree(object? sender, VisualTreeAttachmentEventArgs e)
    {
        UpdateScaledLayout();
    }

    /// <summary>
    /// Every measure pass also pushes the scaled size outward, so the window follows changes in
    /// content.
    /// </summary>
    protected override Size MeasureOverride(Size availableSize)
    {
        var size = MeasureChildren();
        UpdateWindowSize(size.Width, size.Height);
        return size;
    }

    private Size MeasureChildren()
    {
        // 计算所有子元素的最大宽度和高度
        double maxWidth = 0, maxHeight = 0;
        // Children get an unbounded constraint except along dimensions fixed by a design size.
        var infinite = GetDesignOrSize(Size.Infinity);
        var children = VisualChildren;
        var childCount = children.Count;
        for (var i = 0; i < childCount; i++)
        {
            if (children[i] is not Layoutable layoutable) continue;

            layoutable.Measure(infinite);
            maxWidth = Math.Max(maxWidth, layoutable.DesiredSize.Width);
            maxHeight = Math.Max(maxHeight, layoutable.DesiredSize.Height);
        }

        var constSize = new Size(maxWidth, maxHeight);
        var designSize = GetDesignOrSize(constSize);
        // Design dimensions override measured ones and the result is then scaled, e.g. design 300
        // × 800 at scale 1.5 reports 450 × 1200.
        return designSize * _childrenScale;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        var children = VisualChildren;
        var childCount = children.Count;
        for (var i = 0; i < childCount; i++)
        {
            if (children[i] is not Layoutable layoutable) continue;

            var designSize = GetDesignOrSize(layoutable.DesiredSize);
            // Children are arranged at the origin in unscaled design units; their ScaleTransform,
            // with a top-left origin, enlarges them on screen to the measured size.
            layoutable.Arrange(new Rect(designSize));
        }

        return finalSize;
    }

    /// <summary>
    /// A design dimension is used only when it is positive, so the NaN default falls back to the
    /// measured value; a dimension named in SizeToContent always comes from measurement.
    /// </summary>
    private Size GetDesignOrSize(Size size) => SizeToContent switch
    {
        SizeToContent.Width => new Size(size.Width, (DesignHeight > 0.0) ? DesignHeight : size.Height),
        SizeToContent.Height => new Size((DesignWidth > 0.0) ? DesignWidth : size.Width, size.Height),
        SizeToContent.WidthAndHeight => new Size(size.Width, size.Height),
        _ => new Size((DesignWidth > 0.0) ? DesignWidth : size.Width, DesignHeight > 0.0 ? DesignHeight : size.Height)
    };


    #region 缩放提供的核心功能

    public void UpdateScaledLayout()
    {
        // Skipped in the designer preview, so no screen lookup runs there.
        if (Design.IsDesignMode) return;

        var (newImpactChildrenWidth, newImpactChildrenHeight, scale) = GetCurrentScaleInfo();
        Log.Debug($"[App] UpdateScaledLayout: {newImpactChildrenWidth}x{newImpactChildrenHeight} ({scale}).");

        // 调整子元素的缩放比例（不会修改子元素的尺寸）
        ApplyScaleToChildren(scale);

        // 调整自身控件尺寸，从而输出正确的大小给窗口。
        // 尽管会影响窗口的大小，但看起来窗口的大小不会有变化。
        ApplyScaleToSelfAndWindow(newImpactChildrenWidth, newImpactChildrenHeight, scale);
    }

    private (double Width, double Height, double Scale) GetCurrentScaleInfo()
    {
        var screen = EnsureGetWindow().SafeGetScreen()!;
        // Example: a 2160 px tall screen at scaling 2.0 with the default 1080 gives 2160 / 2 /
        // 1080 = 1.0; a 1440 px screen at scaling 1.0 gives about 1.33.
        var scale = screen.Bounds.Height / screen.Scaling / DesignScreenPixelHeight;
        return SizeToContent switch
        {
            // 横向自动撑开，但纵向需要进行设计分辨率计算。
            SizeToContent.Width => (double.NaN, DesignHeight * scale, scale),
            // 纵向自动撑开，但横向需要进行设计分辨率计算。
            SizeToContent.Height => (DesignWidth * scale, double.NaN, scale),
            // 横向和纵向都自动撑开，无需进行设计分辨率计算。
            SizeToContent.WidthAndHeight => (double.NaN, double.NaN, scale),
            // 横向和纵向都使用设计分辨率。
            _ => (DesignWidth * scale, DesignHeight * scale, scale)
        };
    }

    private void ApplyScaleToSelfAndWindow(double newWidth, double newHeight, double scale)
    {
        // 调整自身控件尺寸，从而输出正确的大小给窗口。
        // 尽管会影响窗口的大小，但看起来窗口的大小不会有变化。
        var oldWidth = Width;
        var oldHeight = Height;
        // Changes under one unit are ignored; with a NaN on either side the comparison is false,
        // so auto-sized dimensions never take this early return.
        if (Math.Abs(oldWidth - newWidth) < 1 && Math.Abs(oldHeight - newHeight) < 1) return;

        Width = newWidth;
        Height = newHeight;

        // Measures and pushes the new size right away rather than waiting for the next measure
        // pass.
        var size = MeasureChildren();
        UpdateWindowSize(size.Width, size.Height);
    }

    private void ApplyScaleToChildren(double scale)
    {
        // 调整子元素的缩放比例（不会修改子元素的尺寸）
        if (!SetAndRaise(ChildrenScaleProperty, ref _childrenScale, scale)) return;

        foreach (var child in Children)
        {
            // An existing ScaleTransform is updated in place; any other RenderTransform is
            // replaced by a new ScaleTransform.
            if (child.RenderTransform is ScaleTransform existScale)
            {
                existScale.ScaleX = scale;
                existScale.ScaleY = scale;
                continue;
            }

            var newScale = new ScaleTransform(scale, scale);
            child.RenderTransform = newScale!;
            // A top-left origin keeps the scaled child anchored where it was arranged.
            child.RenderTransformOrigin = RelativePoint.TopLeft;
        }
    }

    private void UpdateWindowSize(double width, double height)
    {
        if (UpdateClientSize is not null)
        {
            UpdateClientSize.Invoke(new Size(width, height));
            return;
        }

        var window = EnsureGetWindow();
        window.Width = width;
        window.Height = height;
    }

    private Window EnsureGetWindow()
    {
        // Throws with an AXAML binding example instead of returning null.
        if (Window is null)
        {
            throw new InvalidOperationException("""
The window must be set before using this control. See the following example:

```axaml
Window="{Binding #MainWindowInstance}"
```
""");
        }

        return Window;
    }

    #endregion
}
