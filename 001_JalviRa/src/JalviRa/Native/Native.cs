/*
 * Picks the platform backend for the running OS and exposes it through static members of OS, plus
 * a per-screen wrapper. Current is chosen once in the static constructor. WindowOperation and the
 * OS-marker check are built on first read and then cached. ScreenEx hands its work to a Windows or
 * Linux screen implementation, chosen by the same OS test.
 */
using System;
using System.Runtime.InteropServices;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Platform;

namespace JalviRa.Native;

/// <summary>
/// 操作系统相关
/// </summary>
public static class OS
{
    /// <summary>
    /// The exception is thrown from the static constructor, so on any other OS the first use of any
    /// OS member fails with a TypeInitializationException that wraps it, and the type stays
    /// unusable afterwards.
    /// </summary>
    static OS()
    {
        if (OperatingSystem.IsWindows())
        {
            Current = new Windows.WindowsBackend();
        }
        else if (OperatingSystem.IsLinux())
        {
            Current = new Linux.LinuxBackend();
        }
        else
        {
            throw new PlatformNotSupportedException("Unknown platform " + RuntimeInformation.OSDescription);
        }
    }

    /// <summary>
    /// 当前操作系统的后端提供的功能
    /// </summary>
    public static IPlatformFeatures Current { get; }

    /// <summary>
    /// Created on first access to WindowOperation, then reused by every later access.
    /// </summary>
    private static readonly Lazy<IWindowOperation> WindowOperationLazy =
        new(() =>
        {
            if (OperatingSystem.IsLinux()) return new Linux.WindowOperation();
            if (OperatingSystem.IsWindows()) return new Windows.WindowOperation();
            throw new PlatformNotSupportedException("Unknown platform " + RuntimeInformation.OSDescription);
        });

    /// <summary>
    /// 窗口处理
    /// </summary>
    public static IWindowOperation WindowOperation => WindowOperationLazy.Value;

    /// <summary>
    /// True only on Linux when at least one of the three marker paths exists; the file system is
    /// probed once and the answer is cached.
    /// </summary>
    private static readonly Lazy<bool> IsKylinOsLazy = new(() => OperatingSystem.IsLinux() &&
                                                                 (File.Exists("/etc/kylin-release") ||
                                                                  File.Exists("/etc/kylin-build") ||
                                                                  Directory.Exists("/etc/kylin-version")));

    /// <summary>
    /// 判断是否是麒麟系统
    /// </summary>
    public static bool IsKylinOs => IsKylinOsLazy.Value;
}
public class ScreenEx
    {
        #region 构造

        private readonly IScreenEx _screenEx;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="screen"></param>
        public ScreenEx(Screen screen)
        {
            // On any other OS _screenEx stays null, so Id returns null.
            if (OperatingSystem.IsWindows())
                _screenEx = new Windows.WinScreenEx(screen);
            else if (OperatingSystem.IsLinux())
                _screenEx = new Linux.LinuxScreenEx(screen);
        }

        #endregion

        /// <summary>
        /// 显示器ID
        /// </summary>
        public string Id => _screenEx?.Id;
    }
