/*
 * Extension methods on installed-app records that decide whether an executable path belongs to the
 * same product as an app, and that load an app's icon as a bitmap. The product check first
 * compares the full paths. Two different executables count as one product only when both sit
 * directly in the same folder and that folder is one of the listed install directories. Icon
 * loading runs off the calling thread: it tries the declared icon file first, then falls back to a
 * platform-specific route.
 */
using System.Collections.Immutable;
using Avalonia.Media.Imaging;
using JalviRa.Apis.Services.Apps.InstalledApps;
using JalviRa.Apis.Services.DesktopIcons;
using JalviRa.UI.Utils;
using static JalviRa.Apis.Esb;

namespace JalviRa.Apis.Services.Apps;

/// <summary>
/// 应用信息的扩展方法
/// </summary>
public static class InstalledAppExtensions
{
    /// <summary>
    /// 判断应用和指定的可执行文件路径是否有可能属于同一个应用程序
    /// </summary>
    /// <param name="app"></param>
    /// <param name="executablePath"></param>
    /// <returns></returns>
    public static bool AreExecutablesMaybeTheSameProduct(this InstalledAppInfo app, string executablePath)
    {
        // An empty or null candidate path never matches, even when the app's own path is also
        // empty.
        if (string.IsNullOrEmpty(executablePath))
        {
            return false;
        }

        // 为了优化性能，先判定可执行文件完整路径是否完全相同
        if (app.ExecutablePath == executablePath)
        {
            return true;
        }

        // 若完全路径不相同，说明有可能为不同的程序
        // 再判断可能属于是相同产品的目录
        // 若不属于，则认为不相同

        // 这个的作用是某些产品生成时，把不同的可执行程序放到不同的安装目录，但是实际上使用起来差不多
        // 比如白板，放在 EasiNote5 目录里面的是白板，放在 EasiCamera 放的是视频展台，使用起来差不多
        // 固定到任务栏时，固定的是 EasiNote.exe 将会启动白板，那应该认为白板在任务栏中
        // 把 EasiNote 当成 EasiCamera 不是合理的做法
        // 现在认为只有在 _specificDirectories 列出的安装目录里面的都是散装的产品
        // 将这些认为是同样的产品用户才是比较友好的


        if (!TryGetDirectory(app.ExecutablePath, out var appDirectory))
        {
            return false;
        }

        // The app's folder must equal one listed entry exactly, using ordinal string comparison,
        // so case and trailing separators matter.
        if (!_specificDirectories.Any(d => d.Equals(appDirectory)))
        {
            return false;
        }

        if (!TryGetDirectory(executablePath, out var executableDirectory))
        {
            return false;
        }

        // Example: an app at "/d/files/a" and a candidate at "/d/files/b" both yield "/d/files",
        // so the result is true; a candidate one folder deeper yields a different directory and
        // false.
        if (!appDirectory.Equals(executableDirectory))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 创建应用图标图像
    /// </summary>
    /// <param name="info"></param>
    /// <param name="desiredIconSize"></param>
    /// <returns></returns>
    public static Task<Bitmap?> CreateIconImage(this InstalledAppInfo info, int desiredIconSize)
    {
        // Task.Run keeps file and native icon work off the caller's thread; the task yields null
        // when no route produces an image.
        return Task.Run(() =>
        {
            var iconPath = info.IconPath;
            var filePath = info.ExecutablePath;

            if (ImageLoader.TryLoadFromFile(iconPath, desiredIconSize) is { } directlyLoaded) // 尝试直接加载图标
            {
                return directlyLoaded;
            }

            // 这样做在 Ubuntu 上无法加载到 ico 图像的问题。其主要原因是 ElementaryIconThemeHelper 获取到的图标可能是 .ico
            // 代理到 NativeIconHelper 里面，可以使用自行编写的代码加载到可执行文件的图标（默认支持 png ico svg xml 等格式）
            if (OperatingSystem.IsLinux())
            {
                // On Linux this fallback's result is returned even when it is null, so the Windows
                // branch is never reached there.
                return ImageLoader.TryLoadFromFile(NativeIconHelper.Executable.GetExecutableIcon(filePath, desiredIconSize), desiredIconSize);
            }

            if (OperatingSystem.IsWindows() &&
                Native.Windows.NativeHelpers.WindowExtension.TryGetExeIconPath(iconPath ?? filePath, System.IO.Path.Combine(Esb.Path.TempFolder, info.Id + ".png"), 96/*最高清晰度的图标*/))
            {
                // The extracted icon is written as a PNG named after the app Id in the temp
                // folder, then reloaded from there at the requested size; apps with the same Id
                // share that file.
                return ImageLoader.TryLoadFromFile(System.IO.Path.Combine(Esb.Path.TempFolder, info.Id + ".png"), desiredIconSize);
            }

            return null;
        });
    }

    /// <summary>
    /// 尝试获取给定文件路径的包含该文件的文件夹路径
    /// </summary>
    /// <param name="path"></param>
    /// <param name="directory"></param>
    /// <returns></returns>
    private static bool TryGetDirectory(string? path, out string? directory)
    {
        // Setting directory first means every false return leaves it null.
        directory = null;
        if (string.IsNullOrEmpty(path))
        {
            return false;
        }
        try
        {
            // FileInfo throws on malformed paths, and the catch turns that into false. For a root
            // path DirectoryName is null but the method still returns true; the callers' Equals
            // checks then reject that null.
            directory = new FileInfo(path!).DirectoryName;
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Only executables directly inside one of these folders can match another executable by shared
    /// folder.
    /// </summary>
    private static ImmutableArray<string> _specificDirectories =
    [
        //Linux
        // 白板
        "/opt/apps/com.seewo.easinote5/files",
        // 视频展台
        "/opt/apps/com.seewo.easicamera/files",
    ];
}
