/*
 * Reads the position, size and EDID product name of each active display on Windows or Linux,
 * caches them in DisplayInfos, and answers which Avalonia Screen is the left, middle or right
 * panel. UpdateDisplayInfoAsync must run first: it chooses the platform reader (XRandR monitors
 * with EDID output properties on Linux, QueryDisplayConfig paths with target friendly names on
 * Windows), stores the array and raises DisplayInfosChanged. The lookup methods then match a
 * Screen to a cached entry by comparing bounds. CheckPrimaryScreen maps a location string from the
 * Udi client to PrimaryEDIDName. On Windows, SetClone and SetExtend rewrite the active path and
 * mode arrays so the left and right panels share one source or get separate ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Platform;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using DotNetCampus.Logging;
using DotNetCampus.Numerics;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Apis.Services.Udi;
using JalviRa.Native.Linux.NativeHelpers;
using JalviRa.UI.Utils;
using Lsj.Util.Win32.Enums;
using static JalviRa.Apis.Services.Udi.UdiClientCommandExtensions;
using static JalviRa.Apis.Esb;

namespace JalviRa.Utils;

public static partial class MultiScreensDisplayInfoHelper
{
    #region X11

    /// <summary>
    /// EDID product names of the three panels. Every name check in this class compares
    /// DisplayInfo.EDIDName against these exact strings, including case.
    /// </summary>
    public const string LeftEDIDName = "LH_Monitor";
    public const string MiddleEDIDName = "MH_Monitor";
    public const string RightEDIDName = "RH_Monitor";

    /// <summary>
    /// Location strings as returned by the Udi query in CheckPrimaryScreen and accepted by
    /// GetMonitorByScreenLocation. Any other value, ScreenLocationSingle included, maps to no
    /// panel.
    /// </summary>
    public const string ScreenLocationSingle = "LOCATION_SINGLE"; // 单屏
    public const string ScreenLocationHLeft = "LOCATION_LEFT_H"; // 横向左侧屏
    public const string ScreenLocationHMiddle = "LOCATION_MIDDLE_H"; // 横向中间屏
    public const string ScreenLocationHRight = "LOCATION_RIGHT_H"; // 横向右侧屏

    public const string TeachingModeSingle = "Single";
    public const string TeachingModeDual = "Dual";
    public const string TeachingModeTriple = "Triple";

    private const string LibX11 = "libX11.so.6";
    private const string LibX11Randr = "libXrandr.so.2";
    /// <summary>
    /// XRRGetOutputProperty counts length in 32-bit units, so 32 requests 128 bytes, exactly the
    /// base EDID block that GetDisplayProductNameFromEDID requires.
    /// </summary>
    private const int EDIDStructureLength = 32;

    /// <summary>
    /// Managed mirror of the XRandR monitor record returned by XRRGetMonitors. Field order and
    /// widths must match the native struct because the code indexes a native array of these records
    /// through a pointer.
    /// </summary>
    public struct XRRMonitorInfo
    {
        /// <summary>
        /// Atom is an unsigned long in Xlib, so nint keeps it pointer-sized on 64-bit Linux.
        /// </summary>
        public nint Name; // Atom
        public int Primary;
        public int Automatic;

        public int NOutput; // 数组长度

        // 矩形
        public int X;
        public int Y;
        public int Width;
        public int Height;

        // 尺寸
        public int MWidth;
        public int MHeight;

        /// <summary>
        /// Points to NOutput output ids that belong to the monitor array, so they are readable only
        /// until that array is released with XFree.
        /// </summary>
        public unsafe nint* Outputs; // RROutput*
    }

    /// <summary>
    /// Bit values for XRRSelectInput. Combine them with | to subscribe to several RandR
    /// notifications at once.
    /// </summary>
    [Flags]
    public enum RandrEventMask
    {
        RRScreenChangeNotify = 1 << 0,
        RRCrtcChangeNotifyMask = 1 << 1,
        RROutputChangeNotifyMask = 1 << 2,
        RROutputPropertyNotifyMask = 1 << 3,
        RRProviderChangeNotifyMask = 1 << 4,
        RRProviderPropertyNotifyMask = 1 << 5,
        RRResourceChangeNotifyMask = 1 << 6,
        RRLeaseNotifyMask = 1 << 7
    }

    [DllImport(LibX11, EntryPoint = "XGetAtomName")]
    public static extern nint XGetAtomName(nint display, nint atom);

    [DllImport("libX11.so.6", EntryPoint = "XCreateSimpleWindow")]
    public static extern nint XCreateSimpleWindow(nint display, nint parent, int x, int y, int width, int height,
        int border_width, nint border, nint background);

    [DllImport(LibX11Randr)]
    public static extern int XRRQueryVersion(nint dpy, out int major_version_return, out int minor_version_return);

    /// <summary>
    /// Passing true for get_active limits the list to active monitors. The returned array is native
    /// memory that must be released with XFree.
    /// </summary>
    [DllImport(LibX11Randr)]
    public static extern unsafe XRRMonitorInfo* XRRGetMonitors(nint dpy, nint window, bool get_active,
        out int nmonitors);

    /// <summary>
    /// 反回输出 output 上所有的属性的列表
    /// </summary>
    [DllImport("libXrandr.so.2", EntryPoint = "XRRListOutputProperties")]
    public static extern unsafe nint* XRRListOutputProperties(nint dpy, nint output, out int count);

    /// <summary>
    /// Offset and length are in 32-bit units. The data pointer written to prop is native memory
    /// that must be released with XFree.
    /// </summary>
    [DllImport(LibX11Randr)]
    public static extern int XRRGetOutputProperty(nint dpy, nint output, nint atom, long offset, long length,
        bool _delete, bool pending, nint req_type, out nint actual_type, out int actual_format, out long nitems,
        out long bytes_after, out nint prop);

    [DllImport(LibX11Randr, EntryPoint = "XRRSelectInput")]
    public static extern void XRRSelectInput(nint dpy, nint window, RandrEventMask mask);

    #endregion // X11

    /// <summary>
    /// Snapshot from the last UpdateDisplayInfoAsync. It is null until that finishes, and the query
    /// methods treat null as no panels. The whole array is replaced on each update rather than
    /// edited in place.
    /// </summary>
    public static DisplayInfo[]? DisplayInfos { get; set; }

    /// <summary>
    /// Set by CheckPrimaryScreen. It is null when the reported location is not one of the three
    /// horizontal positions.
    /// </summary>
    public static string? PrimaryEDIDName { get; private set; }

    /// <summary>
    /// Both events are raised with a null sender on whatever thread did the update. For
    /// DisplayInfosChanged that is a thread-pool thread.
    /// </summary>
    public static event EventHandler? DisplayInfosChanged;
    public static event EventHandler? PrimaryScreenChanged;

    /// <summary>
    /// Runs the read on the thread pool. While any entry has a null or empty EDID name, it reads
    /// again after 200 ms, up to 10 more times, so the worst case adds about 2 seconds. After that
    /// it stores whatever the last read returned. An empty result (unsupported OS or no monitors)
    /// has no entry that can fail the check, so it is stored at once.
    /// </summary>
    public static Task UpdateDisplayInfoAsync()
    {
        return Task.Run(async () =>
        {
            var displayInfos = UpdateDisplayInfoInternal();
            
            // 有的时候就是神奇的，比如第一次启动的时候读不到，而是全空
            // 那么重新读
            int count = 10;
            while (count > 0 &&  displayInfos.Any(d => string.IsNullOrEmpty(d.EDIDName)))
            {
                await Task.Delay(TimeSpan.FromMilliseconds(200));
                displayInfos = UpdateDisplayInfoInternal();
                count--;
            }
            
            // The array is assigned before the event is raised, so handlers see the new snapshot.
            DisplayInfos = displayInfos;
            DisplayInfosChanged?.Invoke(null, EventArgs.Empty);
        });
    }

    /// <summary>
    /// Chooses the reader by platform. Any other OS logs a warning and yields an empty array.
    /// </summary>
    private static DisplayInfo[] UpdateDisplayInfoInternal()
    {
        if (OperatingSystem.IsWindows())
        {
            return UpdateDisplayInfoOnWindows();
        }

        if (OperatingSystem.IsLinux())
        {
            return UpdateDisplayInfoOnLinux();
        }

        Log.Warn("[MultiScreens] Unsupported OS for multi-screen display info.");
        return [];
    }

    /// <summary>
    /// Exact, case-sensitive match. Null or any other name is not a panel.
    /// </summary>
    public static bool IsMultiScreenDevice(string edid)
    {
        return edid == LeftEDIDName || edid == MiddleEDIDName || edid == RightEDIDName;
    }

    /// <summary>
    /// 当前显示器的尺寸等办是否和屏幕信息有相同的
    /// </summary>
    /// <param name="monitor">屏幕信息，如果为空，则返回 false</param>
    /// <param name="displayInfo">显示器信息</param>
    public static bool IsDisplayInfoEqualsMonitorRect(Screen? monitor, DisplayInfo displayInfo)
    {
        if (monitor == null)
        {
            return false;
        }

        // All four values (left, top, width, height) must agree through IsAlmostEqual with the
        // Bounds Avalonia reports for the screen.
        return ((double)displayInfo.Left).IsAlmostEqual(monitor.Bounds.X)
               && ((double)displayInfo.Top).IsAlmostEqual(monitor.Bounds.Y)
               && ((double)displayInfo.Width).IsAlmostEqual(monitor.Bounds.Width)
               && ((double)displayInfo.Height).IsAlmostEqual(monitor.Bounds.Height);
    }

    /// <summary>
    /// Counts cached entries whose name is one of the three panel names. Duplicates count each
    /// time, so two monitors that both report the left name give 2. Returns 0 before the first
    /// update.
    /// </summary>
    public static int GetIwbScreenCount()
    {
        if (DisplayInfos == null)
        {
            return 0;
        }

        var count = 0;
        foreach (var displayInfo in DisplayInfos)
        {
            // A null name simply fails every comparison in IsMultiScreenDevice.
            if (IsMultiScreenDevice(displayInfo.EDIDName!))
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// 根据屏幕位置获取对应的显示器
    /// </summary>
    /// <param name="screenLocation">屏幕位置</param>
    /// <returns>对应的显示器，如果没有找到则返回当前窗口所在的显示器</returns>
    public static async Task<Screen?> GetMonitorByScreenLocation(string screenLocation)
    {
        // Unknown locations, including the single-screen value, pass an empty name. That skips the
        // search and falls straight through to the main window's screen.
        switch (screenLocation)
        {
            case ScreenLocationHLeft: return await GetDisplayIdByEdid(LeftEDIDName); 
            case ScreenLocationHMiddle: return await GetDisplayIdByEdid(MiddleEDIDName);
            case ScreenLocationHRight: return await GetDisplayIdByEdid(RightEDIDName);
            default: return await GetDisplayIdByEdid(String.Empty);
        }
    }

    /// <summary>
    /// For each cached entry with the requested name, fetches the main window's screens on the UI
    /// thread and returns the first one whose bounds match. With no match, an empty name or no
    /// cache, it returns SafeGetScreen of the main window instead. So the result can be a screen
    /// other than the requested panel.
    /// </summary>
    public static async Task<Screen?> GetDisplayIdByEdid(string edid)
    {
        Log.Info($"GetDisplayIdByEdid {edid} DisplayInfosCount: {DisplayInfos?.Length}");

        var mainWindow = Sytazo.AppHosting.Extensions.DependencyInjection.Container.Current.EnsureGet<IWindowManager>().MainWindow!;
        if (!string.IsNullOrEmpty(edid) && DisplayInfos != null)
        {
            foreach (var displayInfo in DisplayInfos.ToList())
            {
                if (displayInfo.EDIDName != edid) continue;

                // Screens.All is read through the UI dispatcher, and this happens again for every
                // cached entry carrying the requested name.
                var screen = await Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() => mainWindow.Screens.All);
                
                foreach (var monitor in screen)
                {
                    if (IsDisplayInfoEqualsMonitorRect(monitor, displayInfo))
                    {
                        return monitor;
                    }
                }
            }
        }

        return mainWindow.SafeGetScreen();
    }

    /// <summary>
    /// Asks the Udi client for the device's screen location and maps it to a panel name. An
    /// unrecognised value sets PrimaryEDIDName to null but still raises PrimaryScreenChanged. A
    /// failed request is only logged: the previous name stays and no event is raised.
    /// </summary>
    public static async Task CheckPrimaryScreen()
    {
        try
        {
            var location = await Apis.Esb.UdiClient.GetStringValueAsync($"/v1/device/multi/screen/location");
            PrimaryEDIDName = location switch
            {
                ScreenLocationHLeft => LeftEDIDName,
                ScreenLocationHMiddle => MiddleEDIDName,
                ScreenLocationHRight => RightEDIDName,
                _ => null,
            };
            PrimaryScreenChanged?.Invoke(null, EventArgs.Empty);
        }
        catch (Exception e)
        {
            Log.Error("CheckPrimaryScreen Failed", e);
        }
    }

    /// <summary>
    /// Returns false whenever no primary name is known. Otherwise it defers to
    /// HasSpecificDisplayInfo, which throws on a null monitor.
    /// </summary>
    public static bool IsCurrentMonitorPhysicalPrimary(Screen? monitor)
    {
        if (string.IsNullOrEmpty(PrimaryEDIDName))
        {
            return false;
        }

        return HasSpecificDisplayInfo(monitor, PrimaryEDIDName);
    }

    public static bool IsCurrentMonitorPhysicalLeft(Screen? monitor)
    {
        return HasSpecificDisplayInfo(monitor, LeftEDIDName);
    }

    public static bool IsCurrentMonitorPhysicalMiddle(Screen? monitor)
    {
        return HasSpecificDisplayInfo(monitor, MiddleEDIDName);
    }

    public static bool IsCurrentMonitorPhysicalRight(Screen? monitor)
    {
        return HasSpecificDisplayInfo(monitor, RightEDIDName);
    }

    /// <summary>
    /// Throws ArgumentNullException for a null screen and returns false when there is no cache.
    /// Only the first cached entry with the requested name decides the result. A matching
    /// DisplayName wins outright; otherwise that entry's bounds must match. Later entries with the
    /// same name are never examined.
    /// </summary>
    public static bool HasSpecificDisplayInfo(Screen? screen, string edidName)
    {
        if (screen == null)
        {
            throw new ArgumentNullException(nameof(screen));
        }
        
        if (DisplayInfos == null)
        {
            return false;
        }

        foreach (var displayInfo in DisplayInfos)
        {
            if (displayInfo.EDIDName != edidName)
            {
                continue;
            }

            // 在消息广播这里：Windows 启用复制模式时只有一边屏幕名字能拿到
            if (screen.DisplayName == edidName)
            {
                return true;
            }
            
            // Example: an entry at 1920,0 sized 1920x1080 matches a screen whose Bounds are
            // X=1920, Y=0, Width=1920, Height=1080.
            return ((double)screen.Bounds.X).IsAlmostEqual(displayInfo.Left) &&
                   ((double)screen.Bounds.Y).IsAlmostEqual(displayInfo.Top) &&
                   ((double)screen.Bounds.Width).IsAlmostEqual(displayInfo.Width) &&
                   ((double)screen.Bounds.Height).IsAlmostEqual(displayInfo.Height);
        }

        return false;
    }

    /// <summary>
    /// Reports copy mode when the left and right panels occupy the same rectangle. It needs at
    /// least two entries, and if a name appears twice the last one wins. Returns false when either
    /// panel is missing. Example: both panels at 0,0 and 1920x1080 give true; left at -1920,0 and
    /// right at 0,0 give false.
    /// </summary>
    public static bool IsCurrentCopyMode(List<DisplayInfo>? displayInfos)
    {
        DisplayInfo? left = null;
        DisplayInfo? right = null;
        if (displayInfos != null && displayInfos.Count >= 2)
        {
            foreach (var displayInfo in displayInfos)
            {
                if (displayInfo.EDIDName != LeftEDIDName &&
                    displayInfo.EDIDName != RightEDIDName)
                {
                    continue;
                }

                if (displayInfo.EDIDName == LeftEDIDName)
                {
                    left = displayInfo;
                }
                else if (displayInfo.EDIDName == RightEDIDName)
                {
                    right = displayInfo;
                }
            }
        }

        Log.Info($"屏幕数量 {displayInfos?.Count} 左 {left?.EDIDName} {left?.Left}x{left?.Top} 右 {right?.EDIDName} {right?.Left}x{right?.Top}");

        return
            left != null && right != null &&
            ((double)left.Left).IsAlmostEqual(right.Left) &&
            ((double)left.Top).IsAlmostEqual(right.Top) &&
            ((double)left.Width).IsAlmostEqual(right.Width) &&
            ((double)left.Height).IsAlmostEqual(right.Height);
    }

    /// <summary>
    /// Acts only on Windows and does nothing elsewhere. True makes the right panel show the left
    /// panel's source; false does the reverse.
    /// </summary>
    public static void SetClone(bool leftOrRight)
    {
        if (OperatingSystem.IsWindows())
        {
            SetCloneOnWindows(leftOrRight);
        }
    }

    /// <summary>
    /// Acts only on Windows and is a no-op elsewhere.
    /// </summary>
    public static void SetExtend()
    {
        if (OperatingSystem.IsWindows())
        {
            SetExtendOnWindows();
        }
    }

    /// <summary>
    /// Builds one DisplayInfo per active XRandR monitor, in the order XRRGetMonitors returns them.
    /// Geometry comes from the monitor rectangle, and the name from the first output that yields a
    /// non-empty EDID product name. A monitor with no readable name gets an empty string, which
    /// makes UpdateDisplayInfoAsync read again.
    /// </summary>
    [SupportedOSPlatform("linux")]
    private static unsafe DisplayInfo[] UpdateDisplayInfoOnLinux()
    {
        var x11 = X11Info.Current;
        // The monitor array is native memory. The finally below releases it only after every
        // element, including its Outputs, has been read.
        var monitorInfoPtr = XRRGetMonitors(x11.Display, x11.DefaultRootWindow, true, out var nMonitors);

        try
        {
            var displayInfos = new DisplayInfo[nMonitors];
            for (int i = 0; i < nMonitors; i++)
            {
                var monitorInfo = monitorInfoPtr[i];

                var outputsPtr = monitorInfo.Outputs;
                int nOutput = monitorInfo.NOutput;
                // Stays empty if none of the monitor's outputs produce a name.
                string rawEdidName = String.Empty;

                for (int oi = 0; oi < nOutput; oi++)
                {
                    var rrOutput = outputsPtr[oi];
                    if (TryGetEdidInfo(x11, rrOutput, out var edid))
                    {
                        var edidName = GetDisplayProductNameFromEDID(edid);
                        if (!string.IsNullOrEmpty(edidName))
                        {
                            rawEdidName = edidName;
                            break;
                        }
                    }
                }

                var displayInfo = new DisplayInfo
                {
                    EDIDName = rawEdidName,
                    Width = monitorInfo.Width,
                    Height = monitorInfo.Height,
                    Left = monitorInfo.X,
                    Top = monitorInfo.Y
                };
                Log.Info(
                    $"[{nameof(MultiScreensDisplayInfoHelper)}] Find display device: {displayInfo.EDIDName} {displayInfo.Left},{displayInfo.Top} {displayInfo.Width}x{displayInfo.Height}");
                displayInfos[i] = displayInfo;
            }

            return displayInfos;
        }
        finally
        {
            XLib.XFree((IntPtr)monitorInfoPtr);
        }
    }

    /// <summary>
    /// Reports an EDID only when the output lists the EDID property and its value comes back as
    /// 8-bit items of type INTEGER. Every other outcome returns false with an empty array. A zero
    /// output id is rejected before any X call.
    /// </summary>
    private static unsafe bool TryGetEdidInfo(X11Info x11, nint rrOutput, out byte[] edid)
    {
        // Assigned first so that every false return leaves edid non-null.
        edid = [];

        if (rrOutput == IntPtr.Zero)
            return false;

        var propPtr = XRRListOutputProperties(x11.Display, rrOutput, out var propCount);
        // Stays zero on the early returns, so the finally frees it together with the property list
        // on every path.
        IntPtr edidPtr = 0;
        try
        {
            var hasEdid = false;
            // The property list is scanned only for the presence of the EDID atom; the value
            // itself is fetched separately below.
            for (int i = 0; i < propCount; i++)
            {
                if (propPtr[i] == x11.Atoms.EDID)
                {
                    hasEdid = true;
                }
            }

            if (!hasEdid)
            {
                return false;
            }

            // Offset 0 and length 32 units request the first 128 bytes. The returned type, format
            // and item count land in prop, prop_di and prop_l, and the data pointer in edidPtr.
            XRRGetOutputProperty(x11.Display, rrOutput, x11.Atoms.EDID, 0, EDIDStructureLength, false, false,
                x11.Atoms.AnyPropertyType,
                out var prop,
                out var prop_di,
                out var prop_l,
                out _,
                out edidPtr);
            if (prop != x11.Atoms.XA_INTEGER)
                return false;
            // With format 8, prop_l counts bytes, so it serves directly as the copy length.
            if (prop_di != 8) return false;

            // prop_l can be under 128 for a short value. GetDisplayProductNameFromEDID then
            // returns null for it.
            edid = new byte[(int)prop_l];
            Marshal.Copy(edidPtr, edid, 0, (int)prop_l);
            return true;
        }
        finally
        {
            XLib.XFree(edidPtr);
            XLib.XFree((IntPtr)propPtr);
        }
    }

    /// <summary>
    /// Returns null for fewer than 128 bytes or when no descriptor carries the 0xFC tag. The four
    /// 18-byte descriptors start at 54, 72, 90 and 108, and the first tagged one wins.
    /// </summary>
    private static string? GetDisplayProductNameFromEDID(byte[] edid)
    {
        if (edid.Length < 128)
        {
            return null;
        }

        // 1. 遍历四个描述符块 (54, 72, 90, 108 偏移量)
        // 正常EDID结构：
        // - 字节 0-2: 头部标识 (0x00 0x00 0x00)
        // - 字节 3: 块类型 (0xFC 表示显示名称)
        for (int baseOffset = 54; baseOffset <= 108; baseOffset += 18)
        {
            // 检查当前块是否为 Display Product Name (0xFC)
            if (edid[baseOffset] == 0x00 &&
                edid[baseOffset + 1] == 0x00 &&
                edid[baseOffset + 2] == 0x00 &&
                edid[baseOffset + 3] == 0xFC)
            {
                // The name field starts at baseOffset + 5, after the tag and one more byte, and is
                // 13 bytes long. Example: a tagged descriptor at 72 yields bytes 77 through 89,
                // then trailing NUL, newline, carriage return and whitespace are trimmed.
                byte[] nameBytes = new byte[13]; // 13字节
                Array.Copy(edid, baseOffset + 5, nameBytes, 0, 13);
                return Encoding.ASCII.GetString(nameBytes)
                    .TrimEnd('\0', '\n', '\r') // 保留Trim作为兼容处理
                    .TrimEnd();
            }
        }

        return null;
    }

    /// <summary>
    /// Builds one DisplayInfo per active path. Position and size come from the source mode that
    /// sourceInfo.modeInfoIdx points at, and the name from the target's friendly name. The name is
    /// null when the device query fails, which UpdateDisplayInfoAsync treats like an empty name.
    /// </summary>
    private static DisplayInfo[] UpdateDisplayInfoOnWindows()
    {
        var (paths, modeInfos) = GetActivePathInfoAndModeInfo();
        return paths.Where(x => x.flags.HasFlag(DISPLAYCONFIG_PATH_INFOFlags.DISPLAYCONFIG_PATH_ACTIVE))
            .Select(path =>
            {
                // Source modes carry desktop placement, so Left and Top can be negative for a
                // display placed left of or above the primary one.
                var sourceMode = modeInfos[(int)path.sourceInfo.modeInfoIdx].sourceMode;
                var targetMode = modeInfos[(int)path.targetInfo.modeInfoIdx];
                var displayInfo = new DisplayInfo
                {
                    Width = sourceMode.width,
                    Height = sourceMode.height,
                    Left = sourceMode.position.x,
                    Top = sourceMode.position.y,
                    EDIDName = GetEDIDName(path.targetInfo)
                };

                Log.Info(
                    $"[{nameof(MultiScreensDisplayInfoHelper)}] Find display device: {displayInfo.EDIDName} {displayInfo.Left},{displayInfo.Top} {displayInfo.Width}x{displayInfo.Height}");
                return displayInfo;
            }).ToArray();
    }

    /// <summary>
    /// Finds the path indexes whose targets are named left and right; with duplicates, the last one
    /// wins. Only if both exist does it make one path reuse the other's source id and mode index,
    /// so both targets are driven from one source. The change is applied and saved to the Windows
    /// display database, and the result code is logged rather than thrown.
    /// </summary>
    [SupportedOSPlatform("windows")]
    private static void SetCloneOnWindows(bool leftOrRight)
    {
        var (paths, modeInfos) = GetActivePathInfoAndModeInfo();
        var left = -1;
        var right = -1;

        // GetEDIDName runs for every comparison, so each check queries the device again and writes
        // a log line.
        for (var i = 0; i < paths.Length; i++)
        {
            if (GetEDIDName(paths[i].targetInfo) == LeftEDIDName)
            {
                left = i;
            }
            else if (GetEDIDName(paths[i].targetInfo) == RightEDIDName)
            {
                right = i;
            }
        }

        if (left != -1 && right != -1)
        {
            if (leftOrRight)
            {
                paths[right].sourceInfo.modeInfoIdx = paths[left].sourceInfo.modeInfoIdx;
                paths[right].sourceInfo.id = paths[left].sourceInfo.id;
            }
            else
            {
                paths[left].sourceInfo.modeInfoIdx = paths[right].sourceInfo.modeInfoIdx;
                paths[left].sourceInfo.id = paths[right].sourceInfo.id;
            }
            
            var error = SetDisplayConfig(paths.Length, paths,
                modeInfos.Length, modeInfos,
                SetDisplayConfigFlags.SDC_USE_SUPPLIED_DISPLAY_CONFIG
                | SetDisplayConfigFlags.SDC_APPLY
                | SetDisplayConfigFlags.SDC_SAVE_TO_DATABASE
            );

            Log.Info($"SetClone {error}");
        }
    }

    /// <summary>
    /// Puts the left and right panels on separate sources. The new source mode is a copy of the
    /// left panel's source mode, with an id one above the highest source-mode id seen. It is
    /// appended after the existing modes, so its index equals modeInfos.Length. Nothing happens
    /// unless both panels are found.
    /// </summary>
    [SupportedOSPlatform("windows")]
    private static void SetExtendOnWindows()
    {
        var (paths, modeInfos) = GetActivePathInfoAndModeInfo();
        var left = -1;
        var right = -1;
        // Ids are unsigned and this starts at 0, so the new id is at least 1.
        var maxId = 0U;
        for (var i = 0; i < paths.Length; i++)
        {
            if (GetEDIDName(paths[i].targetInfo) == LeftEDIDName)
            {
                left = i;
            }
            else if (GetEDIDName(paths[i].targetInfo) == RightEDIDName)
            {
                right = i;
            }

            // Each path's source mode id, used only to find the maximum.
            var fields = modeInfos[(int)paths[i].sourceInfo.modeInfoIdx].id;
            Log.Info($"EDID：{GetEDIDName(paths[i].targetInfo)} left：{left} right：{right} sourceId：{fields}");
            if (fields > maxId)
            {
                maxId = fields;
            }
        }

        if (left != -1 && right != -1)
        {
            var leftModeInfo = modeInfos[(int)paths[left].sourceInfo.modeInfoIdx];
            var modeInfo = leftModeInfo;

            modeInfo.id = maxId + 1;

            // If the left source already sits at a negative x, the copy goes to the right panel at
            // x equal to the width of the first path's source. Otherwise the copy goes to the left
            // panel at minus the left source width. Example: a left source 1920 wide at x=0 puts
            // the new left source at -1920, while the right keeps the original at 0.
            if (leftModeInfo.sourceMode.position.x < 0)
            {
                modeInfo.sourceMode.position.x = modeInfos[(int)paths[0].sourceInfo.modeInfoIdx].sourceMode.width;
                paths[right].sourceInfo.id = modeInfo.id;
                // Points one past the end of modeInfos. This is valid only because allModeInfos
                // below appends the new mode at exactly that index.
                paths[right].sourceInfo.modeInfoIdx = (uint)modeInfos.Length;
            }
            else
            {
                modeInfo.sourceMode.position.x = -leftModeInfo.sourceMode.width;
                paths[left].sourceInfo.id = modeInfo.id;
                paths[left].sourceInfo.modeInfoIdx = (uint)modeInfos.Length;
            }

            // Concat leaves existing indexes unchanged, which the other paths' modeInfoIdx values
            // depend on.
            var allModeInfos = modeInfos.Concat([modeInfo]).ToArray();

            var error = SetDisplayConfig(paths.Length, paths,
                allModeInfos.Length, allModeInfos,
                SetDisplayConfigFlags.SDC_USE_SUPPLIED_DISPLAY_CONFIG
                | SetDisplayConfigFlags.SDC_APPLY
                | SetDisplayConfigFlags.SDC_SAVE_TO_DATABASE
            );
            Log.Info($"SetExtend {error}");
        }
    }

    /// <summary>
    /// Returns arrays sized by GetDisplayConfigBufferSizes and filled by QueryDisplayConfig with
    /// active paths only. If the configuration grows between the two calls, QueryDisplayConfig
    /// reports ERROR_INSUFFICIENT_BUFFER and the loop sizes again. Any other error becomes a
    /// Win32Exception.
    /// </summary>
    private static
        (DISPLAYCONFIG_PATH_INFO[] paths, DISPLAYCONFIG_MODE_INFO[] modeInfos) GetActivePathInfoAndModeInfo()
    {
        while (true)
        {
            var winError = GetDisplayConfigBufferSizes(QueryDisplayConfigFlags.QDC_ONLY_ACTIVE_PATHS,
                out var pathCount,
                out var modeInfoCount);
            if (winError != SystemErrorCodes.ERROR_SUCCESS)
            {
                throw new Win32Exception((int)winError);
            }

            var paths = new DISPLAYCONFIG_PATH_INFO[pathCount];
            var modeInfos = new DISPLAYCONFIG_MODE_INFO[modeInfoCount];
            // Passes a null topology id, which the query fills in only when QDC_DATABASE_CURRENT
            // is used.
            winError = QueryDisplayConfig(
                QueryDisplayConfigFlags.QDC_ONLY_ACTIVE_PATHS,
                ref pathCount,
                paths,
                ref modeInfoCount,
                modeInfos,
                new IntPtr());

            if (winError != SystemErrorCodes.ERROR_SUCCESS)
            {
                if (winError == SystemErrorCodes.ERROR_INSUFFICIENT_BUFFER)
                {
                    continue;
                }

                throw new Win32Exception((int)winError);
            }

            return (paths, modeInfos);
        }
    }

    /// <summary>
    /// Asks DisplayConfigGetDeviceInfo for the target's name, using the adapter id and target id
    /// from the path. The header size must be the full size of the request structure so the call
    /// knows how much it may write. On success the friendly name is read as a null-terminated
    /// UTF-16 string from the start of monitorFriendlyDeviceName; on failure the result is null.
    /// Every call is logged.
    /// </summary>
    private static unsafe string? GetEDIDName(in DISPLAYCONFIG_PATH_TARGET_INFO targetInfo)
    {
        string? result = null;

        var deviceName = new DISPLAYCONFIG_TARGET_DEVICE_NAME
        {
            header =
            {
                type = DISPLAYCONFIG_DEVICE_INFO_TYPE.DISPLAYCONFIG_DEVICE_INFO_GET_TARGET_NAME,
                adapterId = targetInfo.adapterId,
                id = targetInfo.id,
                size = (uint)sizeof(DISPLAYCONFIG_TARGET_DEVICE_NAME)
            }
        };

        // The request lives on the stack, so its address stays fixed for the duration of this
        // synchronous call.
        var ret = DisplayConfigGetDeviceInfo((nint)(&deviceName));
        if (ret == SystemErrorCodes.ERROR_SUCCESS)
        {
            result = new string((char*)&deviceName.monitorFriendlyDeviceName);
        }
        
        Log.Info($"Get display device EDIDName result: {ret}, {result}");

        return result;
    }

    #region Enumerations

    /// <summary>
    /// Flags for GetDisplayConfigBufferSizes and QueryDisplayConfig; the code here passes only
    /// QDC_ONLY_ACTIVE_PATHS.
    /// </summary>
    [Flags]
    private enum QueryDisplayConfigFlags : uint
    {
        QDC_ALL_PATHS = 0x1,
        QDC_ONLY_ACTIVE_PATHS = 0x2,
        QDC_DATABASE_CURRENT = 0x4,
        QDC_VIRTUAL_MODE_AWARE = 0x10,
        QDC_INCLUDE_HMD = 0x20,
        QDC_VIRTUAL_REFRESH_RATE_AWARE = 0x40
    }

    /// <summary>
    /// SDC_USE_DATABASE_CURRENT is the union of the four topology bits. The calls here combine
    /// supplied configuration, apply and save-to-database.
    /// </summary>
    [Flags]
    private enum SetDisplayConfigFlags : uint
    {
        SDC_TOPOLOGY_INTERNAL = 0x00000001,
        SDC_TOPOLOGY_CLONE = 0x00000002,
        SDC_TOPOLOGY_EXTEND = 0x00000004,
        SDC_TOPOLOGY_EXTERNAL = 0x00000008,
        SDC_TOPOLOGY_SUPPLIED = 0x00000010,
        SDC_USE_DATABASE_CURRENT = SDC_TOPOLOGY_INTERNAL | SDC_TOPOLOGY_CLONE | SDC_TOPOLOGY_EXTEND |
                                   SDC_TOPOLOGY_EXTERNAL,
        SDC_USE_SUPPLIED_DISPLAY_CONFIG = 0x00000020,
        SDC_VALIDATE = 0x00000040,
        SDC_APPLY = 0x00000080,
        SDC_NO_OPTIMIZATION = 0x00000100,
        SDC_SAVE_TO_DATABASE = 0x00000200,
        SDC_ALLOW_CHANGES = 0x00000400,
        SDC_PATH_PERSIST_IF_REQUIRED = 0x00000800,
        SDC_FORCE_MODE_ENUMERATION = 0x00001000,
        SDC_ALLOW_PATH_ORDER_CHANGES = 0x00002000,
        SDC_VIRTUAL_MODE_AWARE = 0x00008000,
        SDC_VIRTUAL_REFRESH_RATE_AWARE = 0x00020000
    }

    /// <summary>
    /// UpdateDisplayInfoOnWindows tests only DISPLAYCONFIG_PATH_ACTIVE, using HasFlag.
    /// </summary>
    [Flags]
    private enum DISPLAYCONFIG_PATH_INFOFlags : uint
    {
        DISPLAYCONFIG_PATH_ACTIVE = 0x00000001,
        DISPLAYCONFIG_PATH_SUPPORT_VIRTUAL_MODE = 0x00000008,
        DISPLAYCONFIG_PATH_BOOST_REFRESH_RATE = 0x00000010,
    }

    private enum DISPLAYCONFIG_DEVICE_INFO_TYPE
    {
        DISPLAYCONFIG_DEVICE_INFO_GET_SOURCE_NAME = 1,
        DISPLAYCONFIG_DEVICE_INFO_GET_TARGET_NAME = 2,
        DISPLAYCONFIG_DEVICE_INFO_GET_TARGET_PREFERRED_MODE = 3,
        DISPLAYCONFIG_DEVICE_INFO_GET_ADAPTER_NAME = 4,
        DISPLAYCONFIG_DEVICE_INFO_SET_TARGET_PERSISTENCE = 5,
        DISPLAYCONFIG_DEVICE_INFO_GET_TARGET_BASE_TYPE = 6,
        DISPLAYCONFIG_DEVICE_INFO_GET_SUPPORT_VIRTUAL_RESOLUTION = 7,
        DISPLAYCONFIG_DEVICE_INFO_SET_SUPPORT_VIRTUAL_RESOLUTION = 8,
        DISPLAYCONFIG_DEVICE_INFO_GET_ADVANCED_COLOR_INFO = 9,
        DISPLAYCONFIG_DEVICE_INFO_SET_ADVANCED_COLOR_STATE = 10,
        DISPLAYCONFIG_DEVICE_INFO_GET_SDR_WHITE_LEVEL = 11,
        DISPLAYCONFIG_DEVICE_INFO_GET_MONITOR_SPECIALIZATION = 12,
        DISPLAYCONFIG_DEVICE_INFO_SET_MONITOR_SPECIALIZATION = 13,
    }

    private enum DISPLAYCONFIG_MODE_INFO_TYPE
    {
        DISPLAYCONFIG_MODE_INFO_TYPE_SOURCE = 1,
        DISPLAYCONFIG_MODE_INFO_TYPE_TARGET = 2,
    }

    private enum DISPLAYCONFIG_PIXELFORMAT
    {
        DISPLAYCONFIG_PIXELFORMAT_8BPP = 1,
        DISPLAYCONFIG_PIXELFORMAT_16BPP = 2,
        DISPLAYCONFIG_PIXELFORMAT_24BPP = 3,
        DISPLAYCONFIG_PIXELFORMAT_32BPP = 4,
        DISPLAYCONFIG_PIXELFORMAT_NONGDI = 5,
    }

    #endregion

    #region Structures

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct DISPLAYCONFIG_2DREGION
    {
        public uint cx;
        public uint cy;
    }

    /// <summary>
    /// Pack = 4 keeps the header at 20 bytes (type 4, size 4, adapter id 8, target id 4) with no
    /// trailing padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
    private struct DISPLAYCONFIG_DEVICE_INFO_HEADER
    {
        public DISPLAYCONFIG_DEVICE_INFO_TYPE type;
        public uint size;
        public long adapterId;
        public uint id;
    }

    /// <summary>
    /// The union at offset 16 overlays target and source mode data, and infoType decides which one
    /// is meaningful. The code reads only sourceMode, through indexes taken from path source info.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode)]
    private struct DISPLAYCONFIG_MODE_INFO
    {
        [FieldOffset(0)] public DISPLAYCONFIG_MODE_INFO_TYPE infoType;
        [FieldOffset(4)] public uint id;
        [FieldOffset(8)] public long adapterId;

        // Use explicit offsets for union members
        [FieldOffset(16)] public DISPLAYCONFIG_TARGET_MODE targetMode;

        [FieldOffset(16)] public DISPLAYCONFIG_SOURCE_MODE sourceMode;
    }

    /// <summary>
    /// Arrays of this record are marshalled to and from user32, so its layout must match the native
    /// path record exactly.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
    private struct DISPLAYCONFIG_PATH_INFO
    {
        public DISPLAYCONFIG_PATH_SOURCE_INFO sourceInfo;
        public DISPLAYCONFIG_PATH_TARGET_INFO targetInfo;
        public DISPLAYCONFIG_PATH_INFOFlags flags;
    }

    /// <summary>
    /// Pack = 4 gives 20 bytes, with no padding after statusFlags.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
    private struct DISPLAYCONFIG_PATH_SOURCE_INFO
    {
        public long adapterId;
        public uint id;
        public uint modeInfoIdx;
        public uint statusFlags;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct DISPLAYCONFIG_PATH_TARGET_INFO
    {
        public long adapterId;
        public uint id;
        public uint modeInfoIdx;
        public int outputTechnology;
        public int rotation;
        public int scaling;
        public int refreshRate;
        public int refreshRateDenominator;
        public int scanLineOrdering;
        /// <summary>
        /// A bool field marshals by default as a 4-byte BOOL, matching the native field width.
        /// </summary>
        public bool targetAvailable;
        public int statusFlags;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct DISPLAYCONFIG_SOURCE_MODE
    {
        public int width;
        public int height;
        public DISPLAYCONFIG_PIXELFORMAT pixelFormat;
        public POINTL position;
    }

    /// <summary>
    /// Filled in place by DisplayConfigGetDeviceInfo. The header must come first because the call
    /// reads type, size, adapter and id from it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct DISPLAYCONFIG_TARGET_DEVICE_NAME
    {
        public DISPLAYCONFIG_DEVICE_INFO_HEADER header;
        public uint flags;
        public int outputTechnology;
        public ushort edidManufactureId;
        public ushort edidProductCodeId;
        public uint connectorInstance;
        public ByValStringStructForSize64 monitorFriendlyDeviceName;
        public ByValStringStructForSize128 monitorDevicePath;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct DISPLAYCONFIG_TARGET_MODE
    {
        public DISPLAYCONFIG_VIDEO_SIGNAL_INFO targetVideoSignalInfo;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct DISPLAYCONFIG_VIDEO_SIGNAL_INFO
    {
        public ulong pixelRate;
        public ulong hSyncFreq;
        public ulong vSyncFreq;
        public DISPLAYCONFIG_2DREGION activeSize;
        public DISPLAYCONFIG_2DREGION totalSize;
        public uint videoStandard;
        public uint scanLineOrdering;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct POINTL
    {
        public int x;
        public int y;
    }

    #endregion

    #region Windows APIs

    /// <summary>
    /// Returns the array lengths needed for the matching QueryDisplayConfig call. Failures come
    /// back as Win32 error codes, not exceptions.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
    private static extern SystemErrorCodes GetDisplayConfigBufferSizes(
        [In] QueryDisplayConfigFlags flags,
        out int numPathArrayElements,
        out int numModeInfoArrayElements);

    [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
    private static extern SystemErrorCodes QueryDisplayConfig(
        [In] QueryDisplayConfigFlags flags,
        [In, Out] ref int numPathArrayElements,
        [Out] DISPLAYCONFIG_PATH_INFO[] pathArray,
        [In, Out] ref int numModeInfoArrayElements,
        [Out] DISPLAYCONFIG_MODE_INFO[] modeInfoArray,
        [In] IntPtr currentTopologyId);

    /// <summary>
    /// Applies the supplied path and mode arrays. Every modeInfoIdx in the paths must be a valid
    /// index into the mode array passed with them.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
    private static extern SystemErrorCodes SetDisplayConfig(
        [In] int numPathArrayElements,
        [In] DISPLAYCONFIG_PATH_INFO[] pathArray,
        [In] int numModeInfoArrayElements,
        [In] DISPLAYCONFIG_MODE_INFO[] modeInfoArray,
        [In] SetDisplayConfigFlags flags);

    /// <summary>
    /// Takes a raw pointer to a request whose header states its type and size, so this one import
    /// serves every DISPLAYCONFIG_DEVICE_INFO_TYPE request.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
    public static extern SystemErrorCodes DisplayConfigGetDeviceInfo(
        [In] nint requestPacket);

    #endregion
}
