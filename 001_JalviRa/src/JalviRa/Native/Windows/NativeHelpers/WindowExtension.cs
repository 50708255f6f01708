/*
 * Windows helpers built on P/Invoke and shell COM interfaces: they find the executable behind a
 * window or process id, pull the first icon out of an executable and write it to an image file,
 * read a window's title, and collect .lnk shortcuts from the user and all-users desktops. Process
 * lookups follow one sequence: window to process id, then OpenProcess with limited query rights,
 * then QueryFullProcessImageName into a 260-character unmanaged buffer, with the process handle
 * closed and the buffer freed in a finally block. Icon work goes through SHDefExtractIcon, and
 * each icon handle it returns is destroyed once it has been converted to a Bitmap. Shortcut
 * reading loads a shell link object through IPersistFile, then copies each field out through fixed
 * 260-character StringBuilders.
 */
#pragma warning disable CA1416 // 验证平台兼容性
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;
using DotNetCampus.Logging;

namespace JalviRa.Native.Windows.NativeHelpers
{
    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    public static partial class WindowExtension
    {
        /// <summary>
        /// Shell special-folder identifiers for the per-user desktop and the all-users desktop, in
        /// the numeric form that SHGetSpecialFolderLocation takes.
        /// </summary>
        private const int CSIDL_DESKTOP = 0;
        private const int CSIDL_COMMON_DESKTOP = 25;

        /// <summary>
        /// Returns zero on failure, for example when access is denied or the process has exited. A
        /// non-zero handle must be released with CloseHandle, which is why each caller closes it in
        /// a finally block.
        /// </summary>
        [DllImport("kernel32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern nint OpenProcess(
            [In]
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            uint dwDesiredAccess,
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            [In]
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            bool bInheritHandle,
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            [In]
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            uint dwProcessId);
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
        
        /// <summary>
        /// The return value is the thread id, which callers discard. The process id is written to
        /// the out parameter and stays 0 when the window handle is not valid.
        /// </summary>
        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern uint GetWindowThreadProcessId(
            [In]
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            nint hWnd,
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            out uint lpdwProcessId);

        /// <summary>
        /// The buffer is a raw pointer, so the caller allocates and frees it. lpdwSize goes in as
        /// the capacity in characters and comes back as the number of characters written. dwFlags 0
        /// asks for a Win32-style path rather than a native device path.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "QueryFullProcessImageNameW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool QueryFullProcessImageName(
            [In]
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            nint hProcess,
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            [In]
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            uint dwFlags,
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            [In]
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            nint lpExeName,
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            [In]
            [Out]
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            ref uint lpdwSize);
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
        
        [DllImport("kernel32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CloseHandle(
            [In]
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            nint hObject);
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码

        /// <summary>
        /// Pointer overload: it lets the unmanaged buffer filled by QueryFullProcessImageName be
        /// handed straight to the shell, without first turning it into a managed string.
        /// </summary>
        [DllImport("Shell32.dll", EntryPoint = "SHDefExtractIconW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int SHDefExtractIcon(
            [In]
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            nint pszIconFile,
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            [In]
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            int iIndex,
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            [In]
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            uint uFlags,
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            out nint phiconLarge,
            [In]
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            nint phiconSmall,
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            [In]
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            uint nIconSize);
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
        
        /// <summary>
        /// String overload for callers that already hold a managed path. The low word of nIconSize
        /// is the large icon size and the high word is the small size, so a plain value such as 96
        /// asks only for a 96-pixel large icon.
        /// </summary>
        [DllImport("Shell32.dll", EntryPoint = "SHDefExtractIconW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int SHDefExtractIcon(
            [In]
            [MarshalAs(UnmanagedType.LPWStr)]
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            string pszIconFile,
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            [In]
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            int iIndex,
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            [In]
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            uint uFlags,
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            out nint phiconLarge,
            [In]
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            nint phiconSmall,
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            [In]
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            uint nIconSize);
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
        
        /// <summary>
        /// Each non-zero HICON produced by SHDefExtractIcon has to be released here, or the icon
        /// handle leaks.
        /// </summary>
        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool DestroyIcon(
            [In]
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
            nint hIcon);
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码

        /// <summary>
        /// The length excludes the terminating null, so callers add one when sizing the receive
        /// buffer.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowTextLengthW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int GetWindowTextLength(nint hWnd);

        /// <summary>
        /// nMaxCount counts the terminating null. The return value is the number of characters
        /// copied, or 0 for an empty title or a failure.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowTextW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int GetWindowText(nint hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern nint ExtractIcon(nint hInst, string lpszExeFileName, int nIconIndex);

        [DllImport("shell32.dll")]
        private static extern nint SHGetSpecialFolderLocation(nint hwndOwner, int nFolder);

        [DllImport("shell32.dll")]
        private static extern bool SHGetPathFromIDList(nint pidl, [Out] StringBuilder pszPath);

        [DllImport("shell32.dll")]
        private static extern void SHFree(nint pv);
        
        /// <summary>
        /// Resolves the process image path and saves its first icon, requested at 256 pixels, to
        /// iconPath. The window argument only appears in log messages. Returns true only after the
        /// bitmap has been saved.
        /// </summary>
        public static bool TryGetProcessIconPath(nint window, uint processId, string iconPath)
        {
            // Limited query rights are enough for QueryFullProcessImageName and can be granted for
            // processes that refuse fuller access.
            const uint PROCESS_QUERY_LIMITED_INFORMATION = 0x1000;
            nint hProcess = OpenProcess(PROCESS_QUERY_LIMITED_INFORMATION, false, processId);
            if (hProcess == nint.Zero)
            {
                Log.Error($"Init window {window} OpenProcess failed");
                return false;
            }
            
            // 260 UTF-16 characters at 2 bytes each gives 520 bytes. An image path that does not
            // fit makes QueryFullProcessImageName fail, and that failure is logged below.
            nint buffer = Marshal.AllocHGlobal(260 * 2);
            
            try
            {
                // The size is counted in characters, not bytes, so it matches the 260 characters
                // allocated above.
                uint bufferSize = 260;
                if (QueryFullProcessImageName(hProcess, 0, buffer, ref bufferSize))
                {
                    // The image path buffer is null-terminated on success, so it can be passed
                    // directly as the icon file. Index 0 picks the first icon, and passing zero
                    // for the small icon means only the large one is returned.
                    int hresult = SHDefExtractIcon(buffer, 0, 0, out nint largeIcon, nint.Zero,
                        256);
                    // A non-negative HRESULT covers S_FALSE as well, which means the file has no
                    // icon. In that case largeIcon stays zero and execution falls through to the
                    // final return false.
                    if (hresult >= 0)
                    {
                        if (largeIcon != nint.Zero)
                        {
                            try
                            {
                                // An exception here propagates to the caller, but the inner
                                // finally still destroys the icon, and the outer finally still
                                // closes the process and frees the buffer.
                                Icon.FromHandle(largeIcon).ToBitmap().Save(iconPath);
                                return true;
                            }
                            finally
                            {
                                // Runs before the outer finally, so the icon is destroyed first
                                // and the process handle is closed after it.
                                _ = DestroyIcon(largeIcon);
                            }
                        } 
                    }
                    else
                    {
                        Log.Error($"Init window {window} SHDefExtractIcon failed {hresult}");
                        return false;
                    }
                }
                else
                {
                    Log.Error($"Init window {window} QueryFullProcessImageName failed");
                }
            }
            finally
            {
                // Reached on every path after the handle was opened, including the early returns
                // and exceptions from the icon save.
                _ = CloseHandle(hProcess);
                Marshal.FreeHGlobal(buffer);
            }
            
            return false;
        }

        /// <summary>
        /// Returns true only for a non-empty title. When it returns false, title is empty or holds
        /// whatever the buffer contained. Exceptions are logged and never propagate.
        /// </summary>
        public static bool TryGetWindowTitle(nint handle, out string title)
        {
            title = string.Empty;
            try
            {
                // Adding one leaves room for the terminating null. With a 5-character title, the
                // capacity is 6 and GetWindowText copies 5 characters.
                StringBuilder buffer = new(GetWindowTextLength(handle) + 1);
                int length = GetWindowText(handle, buffer, buffer.Capacity);
                title = buffer.ToString();
                return length > 0;
            }
            catch (Exception e)
            {
                Log.Error($"TryGetWindowTitle failed, {handle}", e);
            }

            return false;
        }

        /// <summary>
        /// Saves the first icon of executablePath as a PNG file. The default requested size of 96
        /// goes into the low word of SHDefExtractIcon's size argument, so only a large icon of that
        /// size is requested. Returns true only when a file was written, or when the file already
        /// exists after a generic GDI+ error.
        /// </summary>
        public static bool TryGetExeIconPath(string executablePath, string iconPath, uint desiredIconSize = 96)
        {
            int hresult =
                SHDefExtractIcon(executablePath, 0, 0, out nint hIcon, nint.Zero, desiredIconSize);
            // S_FALSE also passes this check, but with a zero icon handle. That case reaches the
            // final return false without logging.
            if (hresult >= 0)
            {
                if (hIcon != nint.Zero)
                {
                    try
                    {
                        using Bitmap bitmap = Icon.FromHandle(hIcon).ToBitmap();
                        bitmap.Save(iconPath, ImageFormat.Png);
                        return true;
                    }
                    catch (ExternalException e)
                    {
                        // E_FAIL is the generic error GDI+ raises from Bitmap.Save. When the
                        // target file exists anyway, the save is counted as a success instead of
                        // being logged as an error.
                        const int E_FAIL = unchecked((int)0x80004005);
                        if (e.ErrorCode == E_FAIL && File.Exists(iconPath))
                        {
                            Log.Info($"[Icon] TryGetExeIconPath occur generic GDI+ error, {iconPath}");
                            return true;
                        }

                        Log.Error(
                            $"[Icon] TryGetExeIconPath error {e.ErrorCode}, {executablePath} {iconPath}",
                            e);
                    }
                    catch (Exception e)
                    {
                        Log.Error(
                            $"[Icon] TryGetExeIconPath failed, {executablePath} {iconPath}",
                            e);
                    }
                    finally
                    {
                        // Runs after every catch path as well as the success path, so the icon
                        // handle is released whether or not the save worked.
                        _ = DestroyIcon(hIcon);
                    }
                }
            }
            else
            {
                Log.Error(
                    $"[TryGetExeIconPath] SHDefExtractIcon failed {hresult}. Path: {executablePath}");
                return false;
            }

            return false;
        }
        
        /// <summary>
        /// Checks whether an icon of 96 pixels can be extracted from the executable and converted
        /// to a Bitmap, without saving anything. Returns false when the file has no icon or
        /// extraction fails. A conversion exception propagates after the icon is destroyed.
        /// </summary>
        public static bool TryGetExeIcon(string executablePath)
        {
            int hresult =
                SHDefExtractIcon(executablePath, 0, 0, out nint hIcon, nint.Zero, 96);
            if (hresult >= 0)
            {
                if (hIcon != nint.Zero)
                {
                    try
                    {
                        using Bitmap bitmap = Icon.FromHandle(hIcon).ToBitmap();
                        return true;
                    }
                    finally
                    {
                        _ = DestroyIcon(hIcon);
                    }
                }
            }
            else
            {
                Log.Error(
                    $"[TryGetExeIcon] SHDefExtractIcon failed {hresult}. Path: {executablePath}");
                return false;
            }

            return false;
        }

        /// <summary>
        /// Extension form that first maps the window to its owning process. A process id of 0 means
        /// the window handle could not be resolved, and an empty string is returned.
        /// </summary>
        public static string GetProcessPath(this nint window)
        {
            _ = GetWindowThreadProcessId(window, out uint processId);
            if (processId == 0)
            {
                Log.Error($"Init window {window} get process id failed");
                return string.Empty;
            }

            return GetProcessPath(processId);
        }
        
        /// <summary>
        /// Returns the full image path, or an empty string for process id 0, when the process
        /// cannot be opened, or when the path query fails. Callers therefore test for empty rather
        /// than for null.
        /// </summary>
        public static string GetProcessPath(uint processId)
        {
            if (processId == 0)
            {
                return string.Empty;
            }

            const uint PROCESS_QUERY_LIMITED_INFORMATION = 0x1000; //定义变量，该权限使用进程 ID 打开本地计算机上的进程。
            nint hProcess = OpenProcess(PROCESS_QUERY_LIMITED_INFORMATION, false, processId);
            if (hProcess == nint.Zero)
            {
                Log.Error($"OpenProcess {processId} failed");
                return string.Empty;
            }

            nint buffer = Marshal.AllocHGlobal(260 * 2);

            try
            {
                uint bufferSize = 260;
                if (QueryFullProcessImageName(hProcess, 0, buffer, ref bufferSize))
                {
                    // On success the buffer holds a null-terminated UTF-16 path, and
                    // PtrToStringUni reads it up to that terminator.
                    string exePath = Marshal.PtrToStringUni(buffer);
                    return exePath;
                }
                else
                {
                    Log.Error($"QueryFullProcessImageName failed {processId}");
                }
            }
            finally
            {
                // Runs before the returned string is handed back. The path has already been copied
                // into managed memory, so freeing the buffer here is fine.
                _ = CloseHandle(hProcess);
                Marshal.FreeHGlobal(buffer);
            }
            
            return string.Empty;
        }

        /// <summary>
        /// Gathers shortcuts from the per-user desktop first and then from the all-users desktop,
        /// so the per-user entries come first in the list. The same shortcut name in both folders
        /// yields two entries.
        /// </summary>
        public static List<ShortcutInfo> GetDesktopShortcuts()
        {
            List<ShortcutInfo> shortcuts = [];

            GetShortcutsFromFolder(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), shortcuts);
            var commonDesktop = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
            // GetFolderPath returns an empty string when the folder is not available. Empty paths
            // would also be rejected by Directory.Exists further on.
            if (!string.IsNullOrEmpty(commonDesktop))
            {
                GetShortcutsFromFolder(commonDesktop, shortcuts);
            }

            return shortcuts;
        }

        /// <summary>
        /// Appends to the caller's list in place. A missing folder adds nothing, and shortcuts that
        /// cannot be read, which GetShortcutInfo returns as null, are filtered out.
        /// </summary>
        private static void GetShortcutsFromFolder(string folderPath, List<ShortcutInfo> shortcuts)
        {
            if (!Directory.Exists(folderPath))
                return;

            string[] files = Directory.GetFiles(folderPath, "*.lnk");
            foreach (var fileInfo in files.Select(file => GetShortcutInfo(file)).Where(fileInfo => fileInfo != null))
            {
                shortcuts.Add(fileInfo!);
            }
        }

        /// <summary>
        /// Returns null for a missing file, a name not ending in .lnk (compared
        /// case-insensitively), or any error while the shell link is loaded or read. Name is the
        /// file name without its extension, for example "Editor" for "Editor.lnk".
        /// </summary>
        public static ShortcutInfo? GetShortcutInfo(string shortcutPath)
        {
            if (!File.Exists(shortcutPath) || !shortcutPath.EndsWith(".lnk", StringComparison.OrdinalIgnoreCase))
                return null;

            ShortcutInfo shortcutInfo = new()
            {
                Path = shortcutPath,
                Name = Path.GetFileNameWithoutExtension(shortcutPath)
            };

            // The link object is reached through two interfaces: IPersistFile loads the file, and
            // IShellLink reads the fields that Load filled in. Load must run before any getter.
            IShellLink link = (IShellLink)new ShellLink();
            IPersistFile persistFile = (IPersistFile)link;

            try
            {
                // Mode 0 is STGM_READ, which opens the shortcut for reading only.
                persistFile.Load(shortcutPath, 0);

                StringBuilder target = new(260);
                nint pidl = nint.Zero;
                // A zero pfd means no WIN32_FIND_DATA is requested. Flags 0 asks for the stored
                // target path as it is.
                link.GetPath(target, target.Capacity, pidl, 0);
                shortcutInfo.Target = target.ToString();

                StringBuilder args = new(260);
                link.GetArguments(args, args.Capacity);
                shortcutInfo.Arguments = args.ToString();

                StringBuilder workingDir = new(260);
                link.GetWorkingDirectory(workingDir, workingDir.Capacity);
                shortcutInfo.WorkingDirectory = workingDir.ToString();

                StringBuilder description = new(260);
                link.GetDescription(description, description.Capacity);
                shortcutInfo.Description = description.ToString();

                // The icon location can be empty when the shortcut does not name an icon of its
                // own. The index selects which icon inside that file is used.
                StringBuilder iconLocation = new(260);
                int iconIndex;
                link.GetIconLocation(iconLocation, iconLocation.Capacity, out iconIndex);
                shortcutInfo.IconLocation = iconLocation.ToString();
                shortcutInfo.IconIndex = iconIndex;

                return shortcutInfo;
            }
            catch (Exception ex)
            {
                // Errors are written to the console instead of the logger, and null tells
                // GetShortcutsFromFolder to skip this shortcut.
                Console.WriteLine("Error extracting shortcut info: " + ex.Message);
                return null;
            }
        }

// 下面是 COM 接口定义，用于操作快捷方式
        [ComImport]
        [Guid("000214F9-0000-0000-C000-000000000046")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        internal interface IShellLink
        {
            /// <summary>
            /// The GUID is that of the Unicode IShellLinkW interface. Calls go through the COM
            /// vtable in declaration order, so these methods must stay in exactly this order;
            /// inserting or reordering one would make every later call hit the wrong slot.
            /// </summary>
            void GetPath([Out] [MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cchMaxPath,
                [Out] nint pfd,
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
                int fFlags);
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码

            void GetIDList(out nint ppidl);
            void SetIDList(nint pidl);

            void GetDescription([Out] [MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszName, int cchMaxName);

            void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);

            void GetWorkingDirectory([Out] [MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszDir, int cchMaxPath);

            void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);

            void GetArguments([Out] [MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszArgs, int cchMaxPath);

            void SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);

            void GetHotkey(out short pwHotkey);

            void SetHotkey(short wHotkey);

            void GetShowCmd(out int piShowCmd);
            void SetShowCmd(int iShowCmd);

            void GetIconLocation([Out] [MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszIconPath, int cchIconPath,
                out int piIcon);

            void SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);

            void SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel,
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
                int dwReserved);
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码

            void Resolve(nint hwnd,
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
                int fFlags);
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码

            void SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
        }

        /// <summary>
        /// IPersistFile is the standard interface for loading and saving an object from a file. As
        /// with IShellLink, the order of its methods must match the COM vtable.
        /// </summary>
        [ComImport]
        [Guid("0000010b-0000-0000-C000-000000000046")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        internal interface IPersistFile
        {
            void GetClassID(out Guid pClassId);
            void IsDirty();

            /// <summary>
            /// dwMode takes STGM flags. GetShortcutInfo passes 0 for read-only access.
            /// </summary>
            void Load([In] [MarshalAs(UnmanagedType.LPWStr)] string pszFileName,
#pragma warning disable SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码
                uint dwMode);
#pragma warning restore SYSLIB1054 // 使用 “LibraryImportAttribute” 而不是 “DllImportAttribute” 在编译时生成 P/invoke 封送代码

            void Save([In] [MarshalAs(UnmanagedType.LPWStr)] string pszFileName, [In] [MarshalAs(UnmanagedType.Bool)]
            bool fRemember);

            void SaveCompleted([In] [MarshalAs(UnmanagedType.LPWStr)] string pszFileName);

            void GetCurFile([In] [MarshalAs(UnmanagedType.LPWStr)] string ppszFileName);
        }
    }
}
#pragma warning restore CA1416 // 验证平台兼容性
