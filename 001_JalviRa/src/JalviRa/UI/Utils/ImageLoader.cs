/*
 * Loads SVG and PNG files into Avalonia bitmaps, optionally scaled toward a target size, and
 * returns null instead of throwing for missing files, unsupported extensions or load failures. PNG
 * files are read into memory, decoded and passed to Resize. SVG files are opened as in-memory
 * copies, rendered to PNG by Svg.Skia at a scale computed from the target size, and decoded. When
 * SVG rendering throws ArgumentNullException, one retry is made with every image element stripped
 * from the markup. On Windows the SVG text is first rewritten to drop the leading two digits of
 * quoted eight-digit hex colors.
 */
using System;
using System.IO;
using System.Runtime.Versioning;
using System.Text;
using System.Text.RegularExpressions;
using Avalonia.Media.Imaging;
using DotNetCampus.Logging;
using SkiaSharp;
using Svg.Skia;

namespace JalviRa.UI.Utils;

public static partial class ImageLoader
{
    public static Bitmap? TryLoadFromFile(string? filePath, int? desiredUniformSize = null)
    {
        if (filePath is null || File.Exists(filePath) is false)
        {
            return null;
        }

        try
        {
            var extension = Path.GetExtension(filePath);
            Bitmap? bitmap = null;
            if (string.Equals(".svg", extension, StringComparison.OrdinalIgnoreCase))
            {
                bitmap = SvgToImage(filePath, desiredUniformSize);
            }
            else if (string.Equals(".png", extension, StringComparison.OrdinalIgnoreCase))
            {
                bitmap = PngToImage(filePath, desiredUniformSize);
            }
            else
            {
                Log.Info($"[ImageLoader] Unsupported file type: {extension}. File path: {filePath}");
            }

            // A null bitmap here means the extension was unsupported; after the log it falls
            // through to the final null return.
            if (bitmap is not null)
            {
                Log.Debug($"[ImageLoader] Load image from file succeeded. {filePath}");
                return bitmap;
            }
        }
        catch (Exception e)
        {
            Log.Warn($"[ImageLoader] Load image from file failed. {filePath}", e);
            return null;
        }

        return null;
    }

    private static Bitmap PngToImage(string filePath, int? desiredUniformSize)
    {
        using var fileStream = File.OpenRead(filePath);
        using var ms = new MemoryStream();
        fileStream.CopyTo(ms);
        ms.Seek(0, SeekOrigin.Begin);
        // Both dimensions get the same size, but Resize decodes by width whenever a width is
        // given, so a 200x100 PNG with size 50 becomes 50x25; the temporary decoded bitmap is
        // disposed inside Resize unless it is returned as is.
        var bitmap = new Bitmap(ms).Resize(width: desiredUniformSize,
            height: desiredUniformSize,
            BitmapInterpolationMode.HighQuality,
            true);
        return bitmap;
    }

    private static Bitmap SvgToImage(string filePath, int? desiredUniformSize)
    {
        using var ims = OperatingSystem.IsWindows()
            ? OpenReadWithFixedSvgColor(filePath)
            : OpenRead(filePath);
        try
        {
            return SvgToImageCore(ims, desiredUniformSize);
        }
        catch (ArgumentNullException)
        {
            try
            {
                // 有些 SVG 文件里面用 <image> 元素直接嵌入了另一张 PNG 的二进制。
                ims.Seek(0, SeekOrigin.Begin);
                return SvgToImageCore(OpenReadWithFixedSvgWithImageElement(ims), desiredUniformSize);
            }
            catch (Exception e)
            {
                Log.Error($"[ImageLoader] Load fixed image from SVG failed. {filePath}", e);
            }

            // Reached only when the retry also failed: the original ArgumentNullException is
            // rethrown, and TryLoadFromFile catches it and returns null.
            throw;
        }
    }

    private static Bitmap SvgToImageCore(Stream ims, int? desiredUniformSize)
    {
        using var ms = new MemoryStream();
        using var svg = new SKSvg();

        var picture = svg.Load(ims)!;
        // Scale factors map the picture's cull rectangle onto a square of the requested size, per
        // axis: size 64 on a 32x16 picture gives 2 and 4, producing a 64x64 PNG with the aspect
        // ratio stretched; without a size both factors are 1.
        var xRatio = desiredUniformSize.HasValue ? desiredUniformSize.Value / picture.CullRect.Width : 1f;
        var yRatio = desiredUniformSize.HasValue ? desiredUniformSize.Value / picture.CullRect.Height : 1f;
        svg.Save(ms, SKColor.Empty,
            SKEncodedImageFormat.Png, 100, xRatio, yRatio);
        ms.Seek(0, SeekOrigin.Begin);
        var bitmap = new Bitmap(ms);
        return bitmap;
    }

    private static Stream OpenRead(string svgFilePath)
    {
        // 如果使用 File.OpenRead(filePath) 打开文件，那么就会因为此文件被占用而无法删除。
        // 当然也可以使用 File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)
        // 打开文件，但是上一行的代码更简洁一下。

        // 但是问题是 File.OpenRead 打开的流设置了 ObjectDisposedException 异常，所以需要另外一个全新的流
        // https://stackoverflow.com/a/46091174

        using var fs = File.OpenRead(svgFilePath);
        // The caller owns the returned MemoryStream; it is rewound so the SVG parser starts
        // reading at the first byte.
        var ms = new MemoryStream();
        fs.CopyTo(ms);
        ms.Seek(0, SeekOrigin.Begin);
        return ms;
    }

    /// <summary>
    /// 解决部分设计师设计的图片在 Windows 上的颜色会丢失透明度，带透明度的颜色会转为完全不透明的。
    /// </summary>
    /// <remarks><a href="https://github.com/amwx/svgimage/issues/5"/></remarks>
    [SupportedOSPlatform("windows")]
    private static Stream OpenReadWithFixedSvgColor(string svgFilePath)
    {
        var svgText = File.ReadAllText(svgFilePath);
        // Each quoted eight-digit hex color loses its first two digits, for example "#80FF0000"
        // becomes "#FF0000"; six-digit colors and unquoted values are left untouched.
        var newSvgText = SvgColorRegex().Replace(svgText, $"\"#$1\"");
        var ms = new MemoryStream();
        ms.Write(Encoding.UTF8.GetBytes(newSvgText));
        ms.Seek(0, SeekOrigin.Begin);
        return ms;
    }

    /// <summary>
    /// 有些 SVG 文件里面用 image 元素直接嵌入了另一张 PNG 的二进制，但是 Margin.Avalonia.Svg 会在赋值时出现空引用异常。
    /// 所以这里提供一个剔除 image 元素的组件，以避免在只有嵌入的 PNG 图片会显示为空白的情况。
    /// </summary>
    internal static Stream OpenReadWithFixedSvgWithImageElement(Stream stream)
    {
        using var streamReader = new StreamReader(stream);
        var xml = streamReader.ReadToEnd();
        // Singleline lets the pattern span line breaks, and the lazy quantifiers stop each match
        // at the nearest closing tag, so both paired and self-closing image elements are removed.
        var newSvgText = SvgImageElementRegex().Replace(xml, string.Empty);
        var newStream = new MemoryStream();
        newStream.Write(Encoding.UTF8.GetBytes(newSvgText));
        newStream.Seek(0, SeekOrigin.Begin);
        return newStream;
    }

    /// <summary>
    /// 调整图片大小。
    /// </summary>
    /// <remarks>
    /// 参考自：
    /// https://github.com/AvaloniaUI/Avalonia/issues/7535
    /// https://stackoverflow.com/questions/76847596/how-do-i-resize-an-avalonia-image
    /// </remarks>
    /// <param name="sourceBitmap">源 Bitmap 对象。</param>
    /// <param name="width">调整后的宽度。若值为空，则跟随原始图片的宽高比。</param>
    /// <param name="height">调整后的高度。若值为空，则跟随原始图片的宽高比。</param>
    /// <param name="bitmapInterpolationMode">使用的插值方法。</param>
    /// <param name="disposeSourceBitmap">是否释放源 Bitmap 对象。</param>
    /// <returns>返回调整大小后的 Bitmap 对象；若宽高均为空或与原图相同，则返回源 Bitmap 对象。</returns>
    public static Bitmap Resize(this Bitmap sourceBitmap, int? width = default, int? height = default,
        BitmapInterpolationMode bitmapInterpolationMode = BitmapInterpolationMode.Unspecified,
        bool disposeSourceBitmap = false)
    {
        if (!width.HasValue && !height.HasValue)
        {
            return sourceBitmap;
        }

        // From PngToImage both values equal the target size, so an already square image of exactly
        // that size is returned unchanged and is not disposed, even when disposeSourceBitmap is
        // true.
        if (sourceBitmap.PixelSize.Width == width && sourceBitmap.PixelSize.Height == height)
        {
            return sourceBitmap;
        }

        try
        {
            using var ms = new MemoryStream();
            // The source is re-encoded to an in-memory image so it can be decoded again at the new
            // size before the finally block may dispose it.
            sourceBitmap.Save(ms, 100);
            ms.Seek(0, SeekOrigin.Begin);
            if (!width.HasValue)
            {
                if (!height.HasValue)
                {
                    throw new NotSupportedException();
                }

                return WriteableBitmap.DecodeToHeight(ms, height.Value, bitmapInterpolationMode);
            }

            // When a width is given, height is ignored and DecodeToWidth keeps the original aspect
            // ratio.
            return WriteableBitmap.DecodeToWidth(ms, width.Value, bitmapInterpolationMode);
        }
        finally
        {
            if (disposeSourceBitmap)
            {
                sourceBitmap.Dispose();
            }
        }
    }

    [GeneratedRegex("(<image.*?>.*?</image>|<image.*?/>)", RegexOptions.Singleline)]
    private static partial Regex SvgImageElementRegex();

    [GeneratedRegex("\"#[0-9A-Fa-f]{2}([0-9A-Fa-f]{6})\"")]
    private static partial Regex SvgColorRegex();
}
