/*
 * Turns icon files and Avalonia vector drawings into Base64 image text, with an option to recolour
 * them to a flat white fill. PNG files are read as they are, while SVG files are first rasterised
 * to PNG in memory through Svg.Skia. DrawingImage values are rendered to an Avalonia bitmap and,
 * when whitening is requested, re-drawn through a SkiaSharp colour filter. The white SVG path
 * rewrites hex colours in the markup, saves the result to the temp folder and then runs it through
 * the same conversion used for plain icons.
 */
using System;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Media.Imaging;
using JalviRa.UI.Utils;
using SkiaSharp;
using Svg.Skia;
using JalviRa.Utils.IO;
using DotNetCampus.Logging;
using System.Text.RegularExpressions;

namespace JalviRa.Utils;

public static partial class IconExtension
{
    public static string? GetIconBase64(string iconPath)
    {
        try
        {
            // Stays null for any extension other than .svg or .png, so such files yield null
            // rather than an exception.
            Stream? finalImageStream = null;
            var ext = Path.GetExtension(iconPath);

            if (ext.Equals(".svg", StringComparison.OrdinalIgnoreCase))
            {
                using var svgFileStream = File.OpenRead(iconPath);
                finalImageStream = new MemoryStream();
                // A failed conversion leaves the stream null, which falls through to the null
                // result below.
                finalImageStream = TryConvertSvgToPng(svgFileStream, finalImageStream) ? finalImageStream : null;
            }
            if (ext.Equals(".png", StringComparison.OrdinalIgnoreCase))
            {
                finalImageStream = File.OpenRead(iconPath);
            }

            if (finalImageStream != null)
            {
                using (finalImageStream)
                {
                    // The SVG conversion leaves the position at the end of the written PNG, so
                    // rewinding is needed or the encoded output would start past the data.
                    finalImageStream.Seek(0, SeekOrigin.Begin);
                    return finalImageStream.ToBase64Utf8();
                }
            }
            return default;
        }
        catch (Exception e)
        {
            Log.Error("[IconExtension] GetIconBase64 Failed.", e);
            return default;
        }
    }

    // 先将DrawingImage渲染为位图，再转换为Base64
    public static string? ConvertDrawingImageToBase64(
        this DrawingImage drawingImage,
        bool convertColorToWhite = false
    )
    {
        using var memoryStream = new MemoryStream();

        var bitmap = RenderToBitmap(drawingImage);
        bitmap.Save(memoryStream);

        // Without whitening, the bitmap's saved bytes are encoded directly.
        if (convertColorToWhite == false)
        {
            return Convert.ToBase64String(memoryStream.ToArray());
        }

        // Save left the position at the end; SKBitmap.Decode must read from the start.
        memoryStream.Seek(0, SeekOrigin.Begin);

        using var skBitmap = SKBitmap.Decode(memoryStream);
        using var image = SKImage.FromBitmap(skBitmap);
        using var whiteBitmap = new SKBitmap(image.Info);
        using var canvas = new SKCanvas(whiteBitmap);

        // The matrix ignores the source colour and gives every pixel the constant from the last
        // column for red, green and blue, while alpha is copied through, so only the shape's
        // coverage survives.
        canvas.DrawBitmap(
            skBitmap,
            new SKRect(0, 0, skBitmap.Width, skBitmap.Height),
            new SKPaint()
            {
                ColorFilter = SKColorFilter.CreateColorMatrix(
                [
                    0, 0, 0, 0, 1, // Red
            0, 0, 0, 0, 1, // Green
            0, 0, 0, 0, 1, // Blue
            0, 0, 0, 1, 0, // Alpha
                ]
                )
            }
        );

        using var mstream = new MemoryStream();
        whiteBitmap.Encode(mstream, SKEncodedImageFormat.Png, 100);

        return Convert.ToBase64String(mstream.ToArray());
    }
    /// <summary>
    /// Returns null when the file does not exist.
    /// </summary>
    public static async Task<string?> ConvertSvgToBase64(string svgFile, bool convertColorToWhite = false)
    {
        if (File.Exists(svgFile))
        {
            if (convertColorToWhite == false)
            {
                return GetIconBase64(svgFile);
            }
            else
            {
                // SVG颜色替换为白色
                var svgData = await File.ReadAllTextAsync(svgFile);
                // Only quoted six-digit hex colours match, e.g. "#1A2B3C" becomes "#FFFFFF";
                // three-digit forms, named colours and rgb() values are left as they are.
                svgData = SvgColorRegex().Replace(svgData, "\"#FFFFFF\"");

                // The copy keeps the source file name, so a later call for a file with the same
                // name overwrites it.
                var tempSvg = Path.Combine(
                    JalviRa.Apis.Esb.Path.TempFolder,
                    Path.GetFileName(svgFile)
                );
                await File.WriteAllTextAsync(tempSvg, svgData);

                return GetIconBase64(tempSvg);
            }
        }
        return null;
    }

    [GeneratedRegex("\"#[0-9A-Fa-f]{6}\"")]
    private static partial Regex SvgColorRegex();

    public static Bitmap RenderToBitmap(DrawingImage drawingImage)
    {
        var size = drawingImage.Size;
        if (size.Width <= 0 || size.Height <= 0)
        {
            throw new ArgumentException("Invalid image size");
        }

        // Width and height are truncated to whole pixels at 96 DPI, so a 24.7 × 16.2 size gives a
        // 24 × 16 bitmap.
        var renderBitmap = new RenderTargetBitmap(new PixelSize((int)size.Width, (int)size.Height), new Vector(96, 96));
        using (var context = renderBitmap.CreateDrawingContext())
        {
            // A null Drawing leaves the bitmap blank instead of failing.
            drawingImage.Drawing?.Draw(context);
        }
        return renderBitmap;
    }

    private static bool TryConvertSvgToPng(Stream svgStream, Stream pngStream)
    {
        using var svg = new SKSvg();
        SKPicture? picture = null;
        try
        {
            picture = svg.Load(svgStream);
        }
        catch (ArgumentNullException ex)
        {
            // Svg.Skia 在读取外部 image 时有 bug，需要通过替换内存的方式解决
            svgStream.Seek(0, SeekOrigin.Begin);
            var newStream = ImageLoader.OpenReadWithFixedSvgWithImageElement(svgStream);
            try
            {
                picture = svg.Load(newStream);
            }
            catch (Exception e)
            {
                Log.Error("[IconExtension] Load fixed image from SVG failed.", e);
                // If the retry also fails, the first ArgumentNullException is rethrown with its
                // original stack trace, not the retry's exception.
                ExceptionDispatchInfo.Capture(ex).Throw();
            }
        }

        if (picture is null)
        {
            Log.Error($"[IconExtension] ConvertSvgToPng Error, failed to load input file: {svgStream}");
            return false;
        }

        // Written at scale 1 in both directions with quality 100.
        svg.Save(pngStream, SKColor.Empty, SKEncodedImageFormat.Png, 100, 1, 1);
        return true;
    }

    /// <summary>
    /// Returns the part after the first comma, e.g. "data:image/png;base64,AAAA" gives "AAAA";
    /// input without a comma is returned whole, and null or empty gives an empty string.
    /// </summary>
    public static string ToBase64WithoutHead(this string? base64)
    {
        if (string.IsNullOrEmpty(base64))
        {
            return string.Empty;
        }

        var array = base64.Split(',');

        return array.Length == 1 ? array[0] : array[1];
    }
}
