/*
 * Draws Source recoloured to the single solid colour from Brush while keeping the image's alpha.
 * Render first rasterizes the stretched, centred image into an offscreen bitmap sized for the
 * control's real on-screen scale. It then copies those pixels into a Skia bitmap and hands that
 * bitmap to a custom draw operation. The operation owns and disposes the bitmap, and paints it
 * through a colour matrix that replaces RGB with the brush colour.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Media.Imaging;
using Avalonia.Metadata;
using Avalonia.Rendering.SceneGraph;
using Avalonia.Skia;
using SkiaSharp;
using JalviRa.UI.SideBars.Views.Core;

namespace JalviRa.UI.Controls;

/// <summary>
/// 纯色图片控件
/// </summary>
public class SolidColorImageControl : Control
{
    /// <summary>定义<see cref="Source"/>属性。</summary>
    public static readonly DirectProperty<SolidColorImageControl, IImage?> SourceProperty =
        AvaloniaProperty.RegisterDirect<SolidColorImageControl, IImage?>(
            nameof(Source),
            o => o.Source,
            (o, v) => o.Source = v);

    /// <summary>定义<see cref="Brush"/>属性。</summary>
    public static readonly StyledProperty<IBrush?> BrushProperty
        = AvaloniaProperty.Register<SolidColorImageControl, IBrush?>(nameof(Brush));

    /// <summary>定义<see cref="Stretch"/>属性。</summary>
    public static readonly DirectProperty<SolidColorImageControl, Stretch> StretchProperty =
        AvaloniaProperty.RegisterDirect<SolidColorImageControl, Stretch>(
            nameof(Stretch),
            o => o.Stretch,
            (o, v) => o.Stretch = v);

    private IImage? _source;
    private Stretch _stretch;

    static SolidColorImageControl()
    {
        AffectsRender<SolidColorImageControl>(SourceProperty, BrushProperty, StretchProperty);
    }

    /// <summary>
    /// 控件显示的图片
    /// </summary>
    public IImage? Source
    {
        get => _source;
        set => SetAndRaise(SourceProperty, ref _source, value);
    }

    /// <summary>
    /// 指示图像如何拉伸以填充目标矩形
    /// </summary>
    public Stretch Stretch
    {
        get => _stretch;
        set => SetAndRaise(StretchProperty, ref _stretch, value);
    }

    /// <summary>
    /// 替换颜色的纯色画刷
    /// </summary>
    public IBrush? Brush
    {
        get => GetValue(BrushProperty);
        set => SetValue(BrushProperty, value);
    }

    /// <inheritdoc />
    public override void Render(DrawingContext context)
    {
        // Nothing is drawn when there is no image or when the brush is not a solid colour, e.g. a
        // gradient brush.
        if (Source is null || Brush is not ISolidColorBrush brush)
        {
            return;
        }

        var bitmapSourceRect = new Rect(Source.Size); // 全位图模式位置是 (0, 0, Width, Height)
        var bounds = Bounds;

        var sourceRect = new Rect(bounds.Size);
        var topLevel = this.GetTopLevelWindow();
        var transform = this.TransformToVisual(topLevel) ?? Matrix.Identity;
        var scaling = VisualRoot?.RenderScaling ?? 1.0;
        var scalingMatrix = Matrix.CreateScale(scaling, scaling);
        var matrix = scalingMatrix * transform;
        // The combined matrix maps local units to device pixels, and the square root of its
        // determinant is the uniform scale; e.g. 150% display scaling with no other transform
        // gives a determinant of 2.25 and a realScale of 1.5.
        var realScale = Math.Sqrt(matrix.GetDeterminant()); // 控件在屏幕上被实际绘制的大小
        var virtualScale = 96; // 虚拟放缩比例，用于增加分辨率，免得小图片的放缩不够清晰
        // Used as the bitmap DPI: at realScale 1.5 this is 144 DPI on both axes, so one local unit
        // still covers 1.5 pixels inside the bitmap.
        var bitmapSize = new Vector(virtualScale * realScale, virtualScale * realScale); // 位图大小
        // The device-space translation is rounded to whole pixels and mapped back through the
        // inverse matrix into local coordinates, giving the offset used to place the image.
        var translate = matrix.Invert().Transform(new Point(Math.Round(matrix.M31), Math.Round(matrix.M32)));

        var bounds2 = Bounds;
        // Pixel size is the Bounds size times realScale, e.g. a 40×20 control at 1.5 gives 60×30
        // pixels.
        using var renderTargetBitmap = new RenderTargetBitmap(PixelSize.FromSize(bounds2.Size, realScale), bitmapSize);

        // 绘制位图，此位图之后截取
        using (var context2 = renderTargetBitmap.CreateDrawingContext())
        {
            // 抗锯齿
            context2.PushRenderOptions(new RenderOptions
            {
                EdgeMode = EdgeMode.Antialias,
                BitmapInterpolationMode = BitmapInterpolationMode.MediumQuality,
                TextRenderingMode = TextRenderingMode.Alias
            });

            // 粗略缩放
            var stretchSize = Stretch.CalculateSize(sourceRect.Size, Source.Size);
            // Centres the stretched image: a 40×20 area with a 10×10 image under Uniform stretches
            // it to 20×20, so the image is offset from translate by 10 horizontally and 0
            // vertically.
            var centerOffset = new Point(translate.X + (sourceRect.Width - stretchSize.Width) / 2,
                translate.Y + (sourceRect.Height - stretchSize.Height) / 2);
            var destRect = new Rect(centerOffset, stretchSize);
            context2.DrawImage(Source, bitmapSourceRect, destRect);
        }

        // 读取其中的位图模式抓图
        var mark = new SKBitmap(new SKImageInfo(renderTargetBitmap.PixelSize.Width, renderTargetBitmap.PixelSize.Height,
            SKColorType.Bgra8888));
        // Copies a region the same size as the render target into mark's buffer, whose byte count
        // and row stride describe the Bgra8888 destination.
        renderTargetBitmap.CopyPixels(new PixelRect(PixelSize.FromSize(sourceRect.Size, realScale)),
            mark.GetAddress(0, 0), mark.ByteCount, mark.RowBytes);

        // 自定义绘制
        var operation = new CustomDrawOperation(mark, brush, sourceRect, sourceRect);
        // Ownership of mark passes to the operation, which disposes it in Dispose, so Render does
        // not dispose it here.
        context.Custom(operation);
    }

    /// <summary>
    /// 自定义绘制
    /// </summary>
    private sealed record CustomDrawOperation
        (SKBitmap OpacityMark, ISolidColorBrush Brush, Rect SourceRect, Rect DestRect) : ICustomDrawOperation
    {
        /// <inheritdoc />
        public void Dispose()
        {
            OpacityMark.Dispose();
        }

        /// <inheritdoc />
        public bool Equals(ICustomDrawOperation? other)
        {
            return other is CustomDrawOperation operation &&
                   OpacityMark.Equals(operation.OpacityMark) &&
                   Brush.Equals(operation.Brush) &&
                   SourceRect.Equals(operation.SourceRect) &&
                   DestRect.Equals(operation.DestRect);
        }

        /// <inheritdoc />
        public bool HitTest(Point p)
        {
            return DestRect.Contains(p);
        }

        /// <inheritdoc />
        public void Render(ImmediateDrawingContext context)
        {
            // Without the Skia lease feature, e.g. on a renderer not backed by Skia, the operation
            // returns and nothing is drawn.
            var leaseFeature = context.TryGetFeature(typeof(ISkiaSharpApiLeaseFeature)) as ISkiaSharpApiLeaseFeature;
            if (leaseFeature is null)
            {
                return;
            }

            using var lease = leaseFeature.Lease();
            // save and restore is very important to avoid messing up skia internal state!
            lease.SkCanvas.Save();
            // Each RGB output row uses only its constant column, the brush component divided by
            // 255 (R 255 gives 1.0), while the alpha row copies the source alpha, so every pixel
            // takes the brush colour at the image's own opacity.
            lease.SkCanvas.DrawBitmap(OpacityMark, DestRect.ToSKRect(), new SKPaint
            {
                ColorFilter = SKColorFilter.CreateColorMatrix(new[]
                {
                    0f, 0f, 0f, 0f, Brush.Color.R / (float)0xff,
                    0f, 0f, 0f, 0f, Brush.Color.G / (float)0xff,
                    0f, 0f, 0f, 0f, Brush.Color.B / (float)0xff,
                    0f, 0f, 0f, 1f, 0
                })
            });

            lease.SkCanvas.Restore();
        }

        /// <inheritdoc />
        public Rect Bounds { get; } = new(0, 0, DestRect.Width, DestRect.Height);
    }
}
