/*
 * Gets a window's application icon as a bitmap on Linux and returns null on other platforms. The
 * window's _NET_WM_ICON property is read first, and its pixel data is decoded in memory. Only when
 * that property holds no data does the code fall back to the WM_CLASS hint: it resolves res_class
 * and then res_name through the icon-name lookup and loads the resulting file.
 * DetectWindowHasNetWMIcon probes just the first two values of the property. Each method opens and
 * closes its own display connection.
 */
using System.IO;
using System.Runtime.InteropServices;
using Avalonia.Media.Imaging;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.DesktopIcons.Linux;
using JalviRa.Native.Linux.NativeHelpers;
using JalviRa.Native.Linux.NativeWrappers;
using JalviRa.UI.Utils;

namespace JalviRa.Apis.Services.DesktopIcons;

public class DesktopWindowIconHelper
{
    /// <summary>
    /// 从类型为应用程序的给定窗口获取其程序标识（应用图标）。
    /// </summary>
    public Bitmap? GetDesktopIconFileOfWindow(nint windowId, int? desiredUniformSize)
    {
        if (OperatingSystem.IsLinux())
        {
            return LookupIconImageOfLinuxWindow(windowId, desiredUniformSize);
        }

        return null;
    }

    /// <summary>
    /// (Linux 专用) 在 <see cref="X11"/> 中尝试实现窗口图标位于某文件路径的查找。
    /// </summary>
    [System.Runtime.Versioning.SupportedOSPlatform("linux")]
    public unsafe Bitmap? LookupIconImageOfLinuxWindow(nint windowId, int? desiredUniformSize)
    {
        using var display = XDisplay.Open();
        var window = new XWindow(display.Display, windowId);
        var iconProperty = window.GetProperty(X11Info.Current.Atoms._NET_WM_ICON);
        try
        {
            if (iconProperty.Data != 0)
            {
                var pointerSize = Marshal.SizeOf<nint>();
                // Xlib returns 32-bit format properties as an array of C longs, so the byte length
                // is the item count times the pointer size; on 64-bit each width, height and pixel
                // takes 8 bytes.
                var stream = new UnmanagedMemoryStream((byte*)iconProperty.Data, iconProperty.Length * pointerSize);
                Log.Debug($"[ImageLoader] [0x{windowId:x8}] _NET_WM_ICON 找到内存中的图标数据。");
                try
                {
                    // The stream reads directly from the property's memory, so decoding must
                    // finish here, before the finally block disposes the property. A decode
                    // failure returns null without trying WM_CLASS.
                    return NetWMIcon.LoadIconFromData(stream, desiredUniformSize);
                }
                catch (Exception ex)
                {
                    Log.Error(
                        $"[DesktopWindowIconHelper] windowId:{windowId} LoadIconFromData failed: {ex}");
                    return null;
                }
            }

            // Reached only when the property carried no data; the lookup opens a second display
            // connection.
            var iconPath = LookupIconPathOfLinuxWindow(windowId, desiredUniformSize);
            return iconPath != null
                ? ImageLoader.TryLoadFromFile(iconPath, desiredUniformSize)
                : null;
        }
        finally
        {
            iconProperty.Dispose();
        }
    }

    /// <summary>
    /// 判断窗口是否拥有窗口自身的图标。
    /// 注意！窗口拥有窗口图标，不代表一定是 _NET_WM_ICON 可以拿到的，可能要走 WM_CLASS 拿。
    /// </summary>
    [System.Runtime.Versioning.SupportedOSPlatform("linux")]
    public unsafe bool DetectWindowHasNetWMIcon(nint windowId)
    {
        using var display = XDisplay.Open();
        // Offset 0 and length 2, counted in 32-bit units, with type 0 (AnyPropertyType), fetch
        // only the leading width and height.
        var ret = XLib.XGetWindowProperty((nint)display, windowId,
            X11Info.Current.Atoms._NET_WM_ICON,
            0,
            2,
            false,
            0,
            out var type,
            out var format,
            out var itemSize,
            out var bytesAfterClean,
            out var propertyData);
        
        // Fewer than two items means the property is missing or too short to hold a size.
        if (itemSize < 2)
        {
            return false;
        }
        
        var widthPointer = (nint*)propertyData;
        var width = *widthPointer;
        var heightPointer = widthPointer + 1;
        var height = *heightPointer;
        
        // For a 48x48 icon both values are 48 and the method returns true; a zero in either means
        // there is no usable image.
        if (width == 0 || height == 0)
        {
            return false;
        }
        Log.Debug($"[ImageLoader] [0x{windowId:x8}] _NET_WM_ICON 提前检测到内存中的图标尺寸 {width}x{height}。");
        return true;
    }

    /// <summary>
    /// （Linux 专用）查找指定窗口的图标应放置的文件路径位置。
    /// </summary>
    /// <returns>如果查找到了文件，返回文件路径；否则，返回 <c>null</c>。</returns>
    [System.Runtime.Versioning.SupportedOSPlatform("linux")]
    public string? LookupIconPathOfLinuxWindow(nint windowId, int? desiredUniformSize)
    {
        using var xDisplay = XDisplay.Open();
        
        if (!XLib.XGetClassHint(xDisplay, windowId, out var classHint))
        {
            return null;
        }

        string? resClass;
        string? resName;
        unsafe
        {
            resClass = Marshal.PtrToStringUTF8(classHint.res_class);
            resName = Marshal.PtrToStringUTF8(classHint.res_name);
        }
            
        // res_class is tried before res_name. Blank values are skipped, and a failed lookup moves
        // on to the next candidate.
        if (!string.IsNullOrWhiteSpace(resClass) &&
            WMClassIcon.LookupIconPathFromIconName(resClass, desiredUniformSize) is { } iconPath1)
        {
            return iconPath1;
        }
            
        if (!string.IsNullOrWhiteSpace(resName) &&
            WMClassIcon.LookupIconPathFromIconName(resName, desiredUniformSize) is { } iconPath2)
        {
            return iconPath2;
        }
            
        Log.Warn($"[DesktopWindow] [0x{windowId:x8}] _WM_CLASS hint 图标未找到：ResClass={resClass} ResName={resName}");
        return null;
    }
}
