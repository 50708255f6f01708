/*
 * Resolves a mini app description to an icon image. In-process apps look up "Image.MiniApp." plus
 * their icon key in a resource dictionary loaded from an application resource URI. Local
 * executable apps load an SVG file, either directly from IconPath or from a conventionally named
 * file inside an IconPath folder. Any other input, or a failed lookup, yields null. Loaded SVGs
 * are wrapped in the private SvgImage, whose Draw queues an SvgCustomDrawOperation that renders
 * the document through a leased Skia canvas.
 */
using Avalonia;
using Avalonia.Data.Converters;
using Avalonia.Media;
using Avalonia.Rendering.SceneGraph;
using Avalonia.Skia;
using JalviRa.Apis.Services.Apps.MiniApps;
using Svg;
using Svg.Skia;
using System.Globalization;
using System.IO;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Platform;
using ShimSkiaSharp;

namespace JalviRa.Utils.Converters;

public class MiniAppInfoToIconConverter : IValueConverter
{
    /// <summary>
    /// Shared instance for use from markup, so the resource dictionary is held once rather than
    /// once per binding.
    /// </summary>
    public static MiniAppInfoToIconConverter Instance { get; } = new();

    private readonly ResourceInclude _resourceInclude = new(new Uri("avares://JalviRa/UI/SideBars/Views/Resources/Image.MiniApps.axaml"))
    {
        Source = new(
            "avares://JalviRa/UI/SideBars/Views/Resources/Image.MiniApps.axaml"),
    };

    /// <summary>
    /// Same lookup as the in-process branch of Convert; a missing key or a resource that is not an
    /// IImage gives null.
    /// </summary>
    public IImage? GetImageByIconKey(string iconKey) //根据资源字典键获取对应图片资源
    {
        if (_resourceInclude.TryGetResource("Image.MiniApp." + iconKey, null, out var o))
        {
            if (o is IImage iImage)
            {
                return iImage;
            }
        }

        return null;
    }

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not MiniAppInfo miniAppInfo)
        {
            return null;
        }

        // In-process info is tested first; if its key is not found, control falls past the else-if
        // branch to the final null.
        if (miniAppInfo is InProcessMiniAppInfo inProcess)
        {
            if (_resourceInclude.TryGetResource("Image.MiniApp." + inProcess.IconKey, null, out var o))
            {
                if (o is IImage iImage)
                {
                    return iImage;
                }
            }
        }
        else if (miniAppInfo is LocalExecutableMiniAppInfo external)
        {
            var iconPath = external.IconPath;
            // A null IconPath skips both file and folder checks and returns null.
            if (iconPath != null)
            {
                // 针对主动指定了 IconPath属性 的情况
                if (File.Exists(iconPath))
                {
                    // The SVG file is parsed again on every Convert call; nothing is cached.
                    var svg = SvgDocument.Open(iconPath);
                    return new SvgImage(svg);
                }
                else if (Directory.Exists(iconPath))
                {
                    // 针对指定了文件夹的情况，约定搜索 {Name}_sideslipbar_normal.svg 文件
                    var p = Path.Join(iconPath, external.Name + "_sideslipbar_normal.svg");
                    if (File.Exists(p))
                    {
                        var svg = SvgDocument.Open(p);
                        return new SvgImage(svg);
                    }
                }
            }
        }

        return null;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Adapts a parsed SVG document to Avalonia's IImage so it can be used wherever an image is
    /// bound.
    /// </summary>
    private class SvgImage : AvaloniaObject, IImage
    {
        public SvgImage(SvgDocument svg)
        {
            m_svg = svg;
        }

        public void Draw(DrawingContext context, Rect sourceRect, Rect destRect)
        {
            // sourceRect is ignored; the whole document is scaled into destRect by the custom draw
            // operation.
            context.Custom(new SvgCustomDrawOperation(m_svg, destRect));
        }

        /// <summary>
        /// Reports the document's Width and Height numbers as the natural size, taking only their
        /// values.
        /// </summary>
        public Size Size => new Size(m_svg.Width.Value, m_svg.Height.Value);

        private SvgDocument m_svg;
    }

    private record SvgCustomDrawOperation(SvgDocument Svg, Rect DestRect) : ICustomDrawOperation
    {
        public void Dispose()
        {
            // no-op
        }

        /// <summary>
        /// Two operations count as equal only when their SVG documents are Equal and their
        /// destination rectangles match.
        /// </summary>
        public bool Equals(ICustomDrawOperation? other)
        {
            if (other is not SvgCustomDrawOperation other1)
            {
                return false;
            }

            return Svg.Equals(other1.Svg) && DestRect.Equals(other1.DestRect);
        }

        /// <summary>
        /// The icon never takes part in hit testing.
        /// </summary>
        public bool HitTest(Point p) => false;

        public void Render(ImmediateDrawingContext context)
        {
            // Without the Skia lease feature there is no canvas to draw on, so the call draws
            // nothing.
            var leaseFeature = context.TryGetFeature<ISkiaSharpApiLeaseFeature>();
            if (leaseFeature is null)
            {
                return;
            }

            // A new model, loader and drawable are built on each Render, so the SVG is
            // re-rasterised into a picture every frame it is drawn.
            var sKModel = new SkiaModel(new SKSvgSettings());

            var loader = new SkiaAssetLoader(sKModel);

            var sKReferencedTypefaces = new HashSet<Uri>
            {
                Svg.BaseUri
            };

            // The source rectangle spans the document's own X, Y, Width and Height values.
            var skRect = new SKRect(Svg.X.Value, Svg.Y.Value, Svg.X.Value + Svg.Width.Value, Svg.Y.Value + Svg.Height.Value);

            var drawable = global::Svg.Model.Drawables.Elements.FragmentDrawable.Create(Svg, skRect, null, loader, sKReferencedTypefaces, 0);

            var picture = drawable.Snapshot();

            using var lease = leaseFeature.Lease();
            var skCanvas = lease.SkCanvas;

            // Only a scale is applied, so the drawable's bounds are stretched to the destination
            // size, e.g. 24x24 bounds into a 48x36 DestRect give factors 2 and 1.5; DestRect's
            // position is not added here.
            var skMatrix = SkiaSharp.SKMatrix.CreateScale((float)(DestRect.Width / drawable.Bounds.Width), (float)(DestRect.Height / drawable.Bounds.Height));

            skCanvas.DrawPicture(sKModel.ToSKPicture(picture), ref skMatrix);
        }

        public Rect Bounds => DestRect;
    }
}
