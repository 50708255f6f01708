using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Avalonia;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using JalviRa.UI.Utils;
using JalviRa.Utils.IO;
using JalviRa.Utils.Linq;

namespace JalviRa.Apis.Services.DesktopIcons.Linux;

/// <summary>
/// 实现 _NET_WM_ICON 图标解析。
/// </summary>
[SupportedOSPlatform("linux")]
internal static class NetWMIcon
{
    // 为什么需要用到这个自定义读取库
    // https://github.com/AvaloniaUI/Avalonia/issues/9374
    //
    // Description: For a bitmap image from Byte[] usage, the [Alpha -> Green -> Blue -> Red] Layout is not getting considered in System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(OSPlatform.Linux).
    // Impact: The image rendered as Empty while render, since we are using old format since library we are unable to resolve Byte[] with new format
    // Workaround: Converted to unmanaged memory stream while we want to use that memory in some library but it breaks dependency tree.
    // Library indicated: Avalonia.Media.Immutable.ImmutableImageBrush
    // Avalonia version: 0.10.x

    /// <summary>
    /// 解析存储于指定内存流的 _NET_WM_ICON 图标数据流。
    /// </summary>
    /// <param name="imageListStream">存储 _NET_WM_ICON 的图标数据流。</param>
    /// <param name="desiredUniformSize">指示希望获得的图标大小。</param>
    public static Bitmap? LoadIconFromData(Stream imageListStream, int? desiredUniformSize)
    {
        var icons = GetIconList(imageListStream);
        if (icons.Count == 0)
        {
            return null;
        }

        var theBest = icons.SelectBestSizedIcon(desiredUniformSize, i => i.Width);
        // Item3 is the offset of the chosen icon's pixels, just past its width and height words.
        imageListStream.Seek(theBest.Item3, SeekOrigin.Begin);
        var unresizedBitmap = CopyIconToBitmap(imageListStream, theBest.Item1, theBest.Item2);
        return ImageLoader.Resize(unresizedBitmap,
            desiredUniformSize,
            desiredUniformSize,
            BitmapInterpolationMode.HighQuality,
            true);
    }

    /// <summary>
    /// 使用 _NET_WM_ICON 储存的格式得到一个列表。
    /// </summary>
    private static List<(int Width, int Height, long Offset)> GetIconList(Stream imageListStream)
    {
        var pointerSize = Marshal.SizeOf<nint>();
        var list = new List<(int Width, int Height, long Offset)>();
        while (imageListStream.Position < imageListStream.Length)
        {
            // Each _NET_WM_ICON entry is width, height, then width*height pixels, each stored as
            // one pointer-sized word.
            var width = imageListStream.ReadIntPtr();
            var height = imageListStream.ReadIntPtr();
            // A zero dimension would make an empty entry and stop progress, so parsing ends there.
            if (width == 0 || height == 0)
            {
                break;
            }

            var offset = imageListStream.Position;
            var dataSize = width * height * pointerSize;
            // Truncated data ends the list instead of reading past the buffer, e.g. 48x48 on
            // 64-bit needs 18432 bytes.
            if (offset + dataSize > imageListStream.Length)
            {
                break;
            }

            list.Add(((int)width, (int)height, offset));
            imageListStream.Seek(dataSize, SeekOrigin.Current);
        }

        return list;
    }

    /// <summary>
    /// 拷贝 _NET_WM_ICON 数据到一个位图文件。
    /// </summary>
    private static unsafe WriteableBitmap CopyIconToBitmap(Stream imageStream, int width, int height)
    {
        var avaloniaSize = new PixelSize(width, height);
        var bitmap = new WriteableBitmap(avaloniaSize, new Vector(96d, 96d), PixelFormats.Bgra8888,
            AlphaFormat.Unpremul);

        using var image = bitmap.Lock();
        var pixels = (uint*)image.Address;
        for (var y = 0; y < height; y++)
        {
            for (var x = 0; x < width; x++)
            {
                var p = y * width + x;
                var value = imageStream.ReadIntPtr();
                // Truncating to uint keeps the low 32-bit ARGB value, which in little-endian
                // memory matches Bgra8888.
                pixels[p] = (uint)value;
            }
        }

        return bitmap;
    }
}
