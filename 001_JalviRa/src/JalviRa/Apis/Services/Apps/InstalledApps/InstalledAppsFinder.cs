/*
 * Discovers launchable applications on the current machine and turns each into an InstalledAppInfo
 * with a name, executable path, arguments and icon path. Find picks a path by operating system. On
 * Linux it asks Esb.UdiClient for desktop-file entries and pulls the executable and arguments out
 * of each Exec line. On Windows it either reads desktop shortcuts or walks the Uninstall registry
 * keys, dropping entries that match the ignore lists and resolving a launch path through
 * TryGetExecutablePath. The Windows list is then reordered so items from PresetAppItem.Items come
 * first, and a File Explorer entry is added if none is present. InstalledAppRegistryData wraps one
 * registry subkey's values for that resolution.
 */
using DotNetCampus.Logging;
using JalviRa.Framework.IO;
using JalviRa.Localizations;
using JalviRa.Native.Windows.NativeHelpers;
using JalviRa.Apis.Services.DesktopIcons.Linux;
using JalviRa.Utils.IO;
using Microsoft.Win32;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text.Json;

namespace JalviRa.Apis.Services.Apps.InstalledApps;

/// <summary>
/// 已安装应用查找器。
/// </summary>
public class InstalledAppsFinder
{
    /// <summary>
    /// Keys read from the "Desktop Entry" section of a .desktop file; ParseSpecificInfosForLinux
    /// asks ConfParser for exactly these six.
    /// </summary>
    private const string Type = "Type";
    private const string Terminal = "Terminal";
    private const string Icon = "Icon";
    private const string Exec = "Exec";
    private const string ChineseName = "Name[zh_CN]";
    private const string Name = "Name";


    /// <summary>
    /// 需要忽略的应用ID。
    /// </summary>
    private readonly ImmutableArray<string> _ignoreAppIdPatterns = [
        "com.seewo.jalvira",
        "seewo_transfer", // 希沃传书
        "com.seewo.easiminiapps.", // 小程序
    ];

    /// <summary>
    /// 需要忽略的应用名称。
    /// </summary>
    private readonly ImmutableArray<string> _ignoreApps = [
        "Microsoft .NET",
        "Microsoft Visual C++",
        "Microsoft Windows SDK",
        "Microsoft Windows Desktop Runtime",
        "Microsoft Edge WebView2 Runtime",
        "Windows Software Development Kit",
        "Intel(R)",
        "K-Lite",
        "ScreenShareSuite",
        "szGuarder",
        "UniteActive",
        "WifiFix",
        "BleService",
        "UdiServer",
        "UdiService",
        "UdiHotspot",
        "Dreadnaught LastContainer",
        "EasiAgent",
        "EasiUpdate",
        "ENMirror"
    ];

    /// <summary>
    /// 需要忽略的应用Id。
    /// </summary>
    private readonly ImmutableArray<string> _ignoreAppIds = [
        "{FC0415A2-97B9-E82C-9BB2-C7CE160F4F23}", // Microsoft Visual C++ 2019-2022 X64
        "{AF39A0BD-43E5-4CCF-8130-C817BAC3335E}", // Microsoft Visual C++ 2010-2022
        "{7C70B1E1-C231-461A-8392-F941E7041F85}", // Microsoft .NET Core 3.1.30
        "{4cfbbeb7-8cff-4545-b989-0f4d49758c99}", // JustBrowser
        "{57c5c695-fa5a-42c0-afba-9e3bd295655c}", // UniteActive 8.0
        "{0CD177E3-7BCA-7098-0D4C-E10992E9D701}", // Microsoft Visual C++ 2015-2022 Redistributable (x64)
        "{03090880-c5f7-45cf-be2c-5a15e4961cb2}", // ScreenShareSuite
        "{c9de950d-0806-4717-9ae1-81218db0b2bf}", // Dreadnaught LastContainer
        "{808D101D-1E8C-485E-BCE6-12FF0FF6E5F9}", // szGuarder
        "{6c68ac82-8587-11ed-a1eb-0242ac120002}", // Microsoft .NET AppHost Pack - 6.0.8 (x64)
        "{8a64c8ab-340c-4366-88ef-ee285f320923}", // K-Lite Mega Codec Pack 15.1.0
        "{42514f0c-012f-408c-a170-3b033c8bc0f1}", // Microsoft Windows Desktop Runtime - 6.0.12 (x64)
        "{3a7354e1-0920-4b12-b51b-6e7652f3103d}", // Microsoft .NET Host - 6.0.6 (x64)
    ];

    /// <summary>
    /// Static initializers run in textual order, so this must stay above SystemApps, whose entries
    /// combine it with icon file names; moved below, it would still be null when Path.Combine runs,
    /// and type initialization would throw.
    /// </summary>
    private static readonly string CommonAppIconsPath = Path.Combine(Esb.Path.ApplicationStartupPath, @"Assets\CommonAppIcons");

    /// <summary>
    /// 这些系统应用需要显示。
    /// </summary>
    private static readonly ImmutableArray<InstalledAppInfo> SystemApps =
    [
        new InstalledAppInfo
        {
            // Built once when the type is initialized, so GetExplorerPath runs at that moment.
            // Entries here are matched to presets by comparing Id with PresetAppItem.Identifier,
            // so the Id strings act as lookup keys.
            Id = FileExplorerId,
            Name = FileExplorerId,
            ExecutablePath = GetExplorerPath(),
            IconPath = Path.Combine(CommonAppIconsPath, "file-explorer.png"),
        },
        new InstalledAppInfo
        {
            Id = "Norverex Settings",
            Name = "Settings",
            ExecutablePath = Path.Combine(Esb.Path.ApplicationStartupPath, "JalviRa.exe") ?? "",
            UseShellProcessToken = false,
            Arguments = "-ActionType OpenSetting",
            IconPath = Path.Combine(CommonAppIconsPath, "windows-settings.png"),
        },
    ];

    /// <summary>
    /// Compared against a lower-cased DisplayIcon, so it must stay lower case.
    /// </summary>
    private static readonly string SpecialExeSuffix = "launcher.exe";

    /// <summary>
    /// Used as both Id and Name of the explorer entry, and FindInstalledAppsOnWindows checks the
    /// final list for this Id to decide whether to append a fallback entry.
    /// </summary>
    public const string FileExplorerId = "File Explorer";
    public const string MicrosoftEdgeId = "Microsoft Edge";
    public const string EasiNote5CId = "{75A366B9-DC26-467B-9ED3-4D909FCD4282}";

    /// <summary>
    /// 查找本机已安装的应用。
    /// </summary>
    /// <returns>
    /// 已安装应用列表。
    /// </returns>
    /// <exception cref="PlatformNotSupportedException">
    /// 当操作系统不是 Windows 或 Linux 时抛出。
    /// </exception>
    public Task<IEnumerable<InstalledAppInfo>> Find()
    {
        // Linux is tested first; any platform that is neither Linux nor Windows gets
        // PlatformNotSupportedException rather than an empty list.
        if (OperatingSystem.IsLinux())
        {
            return FindInstalledAppsOnLinux();
        }
        if (!OperatingSystem.IsWindows())
        {
            throw new PlatformNotSupportedException();
        }

        return FindInstalledAppsOnWindows();
    }

    [SupportedOSPlatform("linux")]
    private Task<IEnumerable<InstalledAppInfo>> FindInstalledAppsOnLinux()
    {
        // The Linux list comes from the service-provided desktop-file list, not from scanning
        // /usr/share/applications.
        return GetSpecificInstalledApps();
    }

    [SupportedOSPlatform("linux")]
    private async Task<IEnumerable<InstalledAppInfo>> GetSpecificInstalledApps()
    {
        // An empty array here (service failure or empty reply) simply yields an empty result.
        ImmutableArray<DesktopFileInfo> desktopFileList = await GetDesktopFileList();
        List<InstalledAppInfo> installedApps = [];
        foreach (DesktopFileInfo info in desktopFileList)
        {
            // Desktop file's Exec always has arguments, which might be useless and can't execute separately.
            if (TryGetExistedExecutablePathFromExec(info.Exec, out string? executablePath))
            {
                // Only entries whose Exec resolves to an existing file are kept; everything after
                // that path becomes the argument string.
                string arguments = GetArguments(info.Exec, executablePath);
                // The desktop file's path serves as the Id, and a missing Name becomes an empty
                // string.
                installedApps.Add(new InstalledAppInfo
                {
                    Id = info.FilePath,
                    Name = info.Name ?? "",
                    ExecutablePath = executablePath,
                    Arguments = arguments,
                    IconPath = info.IconPath,
                });
            }
        }
        return installedApps;
    }

    private async Task<ImmutableArray<DesktopFileInfo>> GetDesktopFileList()
    {
        try
        {
            // Any exception from the request or from deserialization is caught below, so callers
            // never see a failure, only an empty array.
            string result = await Esb.UdiClient.GetStringAsync("/v1/iris/app/desktopFileList");
            if (!string.IsNullOrEmpty(result))
            {
                // Deserializes through the source-generated InstalledAppInfoJsonContext, so
                // DesktopFiles must be registered in that context.
                DesktopFiles? desktopFiles = JsonSerializer.Deserialize(result, InstalledAppInfoJsonContext.Default.DesktopFiles);
                if (desktopFiles != null)
                {
                    return desktopFiles.Result;
                }
            }
        }
        catch (Exception e)
        {
            Log.Error("[InstalledApp] GetDesktopFileList failed!", e);
        }

        // Reached on an empty response, a null deserialization result or an exception.
        return ImmutableArray<DesktopFileInfo>.Empty;
    }

    [SupportedOSPlatform("linux")]
    private IEnumerable<InstalledAppInfo> FindSpecificInstalledApps()
    {
        // Reads only the top level of this directory; a missing directory gives an empty sequence.
        // TryParse returns null for rejected files, and OfType drops those nulls.
        DirectoryInfo directoryInfo = new("/usr/share/applications");
        if (directoryInfo.Exists)
        {
            IEnumerable<InstalledAppInfo?> installedApps = directoryInfo.GetFiles("*.desktop", SearchOption.TopDirectoryOnly).Select(TryParse);
            return installedApps.OfType<InstalledAppInfo>();
        }
        return [];
    }

    [SupportedOSPlatform("linux")]
    private InstalledAppInfo? TryParse(FileInfo fileInfo)
    {
        // The file name without ".desktop" is the app Id, and ignore patterns are matched as
        // ordinal prefixes of it, so "com.example.x" matches a pattern "com.example.".
        string id = Path.GetFileNameWithoutExtension(fileInfo.FullName);
        bool isIgnoredApp = _ignoreAppIdPatterns.Any(ig => id.StartsWith(ig, StringComparison.Ordinal));
        if (isIgnoredApp)
        {
            return null;
        }

        ImmutableDictionary<string, string> specificInfo = ParseSpecificInfosForLinux(fileInfo.FullName);
        string exec = specificInfo.GetValueOrDefault(Exec)!;
        // A missing Exec key or one with no existing file among its tokens rejects the entry
        // before any other key is checked.
        if (string.IsNullOrEmpty(exec) || !TryGetExistedExecutablePathFromExec(exec, out string? executablePath))
        {
            return null;
        }

        string arguments = GetArguments(exec, executablePath);

        string type = specificInfo.GetValueOrDefault(Type)!;
        string terminal = specificInfo.GetValueOrDefault(Terminal)!;
        string icon = specificInfo.GetValueOrDefault(Icon)!;
        string chineseName = specificInfo.GetValueOrDefault(ChineseName);
        string name = specificInfo.GetValueOrDefault(Name);

        // Keeps only Type=Application entries that declare an Icon and are not terminal apps;
        // Terminal is compared case-insensitively with "true".
        if (type == null || type != "Application" || icon == null || executablePath == null || string.Equals(terminal, "true", StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }
        // At least one of the localized or plain names must be non-empty; the localized name wins
        // later when both exist.
        if (string.IsNullOrEmpty(chineseName) && string.IsNullOrEmpty(name))
        {
            return null;
        }

        // An Icon value that is an existing file is used as is. A bare name with no directory
        // separator, such as "iawriter-alt", is resolved through WMClassIcon, and the entry is
        // rejected if that lookup gives no existing file.
        string iconPath = icon;
        if (!File.Exists(icon) && !icon.Contains(Path.DirectorySeparatorChar))
        {
            // 转换 iawriter-alt 这样的图标
            iconPath = WMClassIcon.LookupIconPathFromIconName(icon);
            if (!File.Exists(iconPath))
            {
                Log.Warn($"[InstalledApp] [{fileInfo.Name}] “{chineseName}”图标未找到: {icon}");
                return null;
            }
        }

        Log.Debug($"[InstalledApp] {fileInfo.Name} 应用已发现\n" +
                   $"               Name={chineseName}、{name}\n" +
                   $"               ExecutablePath={executablePath}\n" +
                   $"               Arguments={arguments}\n" +
                   $"               IconPath={iconPath}\n" +
                   $"               Terminal={terminal}");
        // The localized name is preferred; the plain Name is the fallback.
        return new InstalledAppInfo()
        {
            Id = id,
            Name = string.IsNullOrEmpty(chineseName) ? name : chineseName,
            Arguments = arguments,
            ExecutablePath = executablePath,
            IconPath = iconPath,
        };
    }

    /// <summary>
    /// Strips all quote characters the same way TryGetExistedExecutablePathFromExec does, so the
    /// executable path found there also appears in this stripped string. Example: Exec
    /// "\"/opt/foo/bin/foo\" --flag %U" becomes "/opt/foo/bin/foo --flag %U", and the text after
    /// the path, trimmed, is "--flag %U".
    /// </summary>
    private static string GetArguments(string exec, string executablePath)
    {
        // An empty path would give no meaningful split point, so no arguments are returned.
        if (string.IsNullOrEmpty(executablePath))
        {
            return string.Empty;
        }
        string result = exec.Replace("\"", string.Empty).Replace("'", string.Empty);
        int index = result.IndexOf(executablePath, StringComparison.InvariantCulture);
        return result[(index + executablePath.Length)..].Trim();
    }

    [SupportedOSPlatform("linux")]
    private ImmutableDictionary<string, string> ParseSpecificInfosForLinux(string desktopFile)
    {
        ConfParser confParser = new();
        // Only the listed keys are requested from the "Desktop Entry" section.
        return confParser.ParseSection(new FilePath(desktopFile), "Desktop Entry", [Type, Terminal, Icon, Exec, ChineseName, Name]);
    }

    /// <summary>
    /// 由于desktop文件系统特性，Exec是可执行程序的路径加参数
    /// 因此需要尝试获取可执行程序的路径
    /// </summary>
    private bool TryGetExistedExecutablePathFromExec(string exec, out string? executablePath)
    {
        // Quotes are removed before splitting on single spaces, and the first token that exists as
        // a file wins. Example: "/usr/bin/foo --new-window %U" yields "/usr/bin/foo". Returns
        // false with a null path when no token exists.
        executablePath = null;
        string[] parts = exec.Replace("\"", string.Empty).Replace("'", string.Empty).Split(' ');
        foreach (string part in parts)
        {
            if (File.Exists(part))
            {
                executablePath = part;
                return true;
            }

            if (part.Contains(' '))
            {
                // 该部分仍包含空格，尝试将其分割为多个路径部分再进行递归调用
                if (TryGetExistedExecutablePathFromExec(part, out executablePath))
                {
                    return true;
                }
            }
        }

        return false;
    }

    private static string GetExplorerPath()
    {
        // Prefers the module path of the first running explorer process. Reading MainModule can
        // fail for processes the caller may not inspect; the null-conditional operators only cover
        // missing values.
        string path = Process.GetProcessesByName("explorer").FirstOrDefault()?.MainModule?.FileName;
        if (!string.IsNullOrEmpty(path))
        {
            Log.Info($"通过进程获取到explorer.exe路径：{path}");
        }
        else
        {
            // Falls back to explorer.exe in the Windows folder, and finally to the literal
            // "NotFound", so the result is never null or empty.
            string basePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "explorer.exe");
            if (File.Exists(basePath))
            {
                path = basePath;
                Log.Info($"手动拼接获取到explorer.exe路径：{path}");
            }
            else
            {
                path = "NotFound";
            }
        }

        return path;
    }

    [SupportedOSPlatform("windows")]
    private async Task<IEnumerable<InstalledAppInfo>> FindInstalledAppsOnWindows()
    {
        var resultApps = new List<InstalledAppInfo>();
        var installedApps = new List<InstalledAppInfo>();

        // The feature switch selects the base list: desktop shortcuts, or apps from the registry
        // uninstall keys.
        var useDesktopApps = ClientEdition.Current.FeatureSwitches.UseDesktopApps;
        if (useDesktopApps)
        {
            resultApps.AddRange(await GetDesktopShortcutsAsync());
        }
        else
        {
            installedApps.AddRange(await GetInstalledAppsAsync());
            resultApps.AddRange(installedApps);
        }

        // 预置的会在固定位置展示的应用
        ImmutableArray<PresetAppItem> presetApps = PresetAppItem.Items;
        if (presetApps.Any())
        {
            // In shortcut mode the registry list is still loaded here, because presets are matched
            // against registry Ids through AppCode.
            if (installedApps.Count == 0)
            {
                installedApps.AddRange(await GetInstalledAppsAsync());
            }

            // Walks presets backwards and inserts each at index 0, so they end up in their
            // configured order ahead of everything else. Example: presets A, B, C are inserted C,
            // then B, then A, giving A, B, C, followed by the base list.
            for (int i = presetApps.Length - 1; i >= 0; i--)
            {
                var app = presetApps[i];
                // 如果配置中设置了url,直接将url添加进来顶替已安装应用
                // 此举旨在添加一些没有桌面快捷方式的应用
                if (!string.IsNullOrEmpty(app.Url))
                {
                    // The URL is opened through cmd's start command. The empty "" is the
                    // window-title argument start expects before a quoted target, and quotes are
                    // removed from the URL so it cannot break out of its own quoting.
                    resultApps.Insert(index: 0, new InstalledAppInfo
                    {
                        Id = app.Identifier,
                        Name = TryGetDisplayName(app.LangKey, out var name) ? name : app.Identifier,
                        ExecutablePath = "cmd.exe",
                        Arguments = $"/c start \"\" \"{app.Url.Replace("\"", string.Empty)}\"",
                        IconPath = Path.Combine(CommonAppIconsPath, $"{app.IconKey}.png"),
                    });
                    continue;
                }

                // 如果是系统应用那就很容易处理了
                InstalledAppInfo? installedApp = SystemApps.FirstOrDefault(a => a.Id == app.Identifier);
                // SystemApps entries are static and shared, so assigning Name changes them for
                // later calls as well.
                if (installedApp != null)
                {
                    if (TryGetDisplayName(app.LangKey, out var name))
                    {
                        installedApp.Name = name;
                    }
                    resultApps.Insert(index: 0, installedApp);
                    continue;
                }

                // 按注册表ID从已安装应用列表中查找
                installedApp = installedApps.FirstOrDefault(a => a.Id == app.AppCode);
                // A preset whose AppCode matches no registry Id, has no Url and is not a system
                // app adds nothing.
                if (installedApp != null)
                {
                    // 如果已经包含有此应用则去除原位置的
                    var installedAppInterested = resultApps.FirstOrDefault(a => new FileInfo(a.ExecutablePath).Name == new FileInfo(installedApp.ExecutablePath).Name);
                    // Any entry already in the list with the same executable file name, compared
                    // without its directory, is removed so the preset does not appear twice.
                    if (installedAppInterested != null)
                    {
                        resultApps.Remove(installedAppInterested);
                    }
                    // 将查找的应用显示名称替换为本地化的显示名称
                    if (TryGetDisplayName(app.LangKey, out var displayName))
                    {
                        installedApp.Name = displayName;
                    }
                    resultApps.Insert(index: 0, installedApp);
                    continue;
                }
            }
        }

        // Guarantees a File Explorer entry even when no preset supplied one; this fallback has no
        // icon path.
        if (resultApps.All(a => a.Id != FileExplorerId))
        {
            resultApps.Add(new InstalledAppInfo()
            {
                Id = FileExplorerId,
                Name = FileExplorerId,
                ExecutablePath = GetExplorerPath(),
            });
        }

        return resultApps;
    }

    /// <summary>
    /// A null or empty localization result counts as failure, so callers keep their original name.
    /// </summary>
    private bool TryGetDisplayName(string langKey, out string? displayName)
    {
        displayName = Lang.Get(langKey);
        return !string.IsNullOrEmpty(displayName);
    }

    [SupportedOSPlatform("windows")]
    private async Task<IEnumerable<InstalledAppInfo>> GetInstalledAppsAsync()
    {
        // 32 位和 64 位应用的注册表项是不同的。64 位系统上，默认只读取 64 位应用，32 位应用则需要另外读取。
        IEnumerable<InstalledAppInfo> localMachineApps1 = await GetInstalledAppsInnerAsync(Registry.LocalMachine.OpenSubKey(UninstallRegistryPath32));
        // Per-user installs are read from the same Uninstall path under HKEY_CURRENT_USER.
        IEnumerable<InstalledAppInfo> currentUserApps = await GetInstalledAppsInnerAsync(Registry.CurrentUser.OpenSubKey(UninstallRegistryPath));
        if (Environment.Is64BitOperatingSystem)
        {
            // The 64-bit registry view is opened explicitly so 64-bit entries are read even from a
            // 32-bit process.
            IEnumerable<InstalledAppInfo> localMachineApps3 = await GetInstalledAppsInnerAsync(RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                .OpenSubKey(UninstallRegistryPath))!;
            // DistinctBy keeps the first entry per Id, so the WOW6432Node entry wins over a
            // same-Id 64-bit entry, and both win over a current-user entry. The final order is by
            // display name.
            return localMachineApps1.Concat(localMachineApps3).Concat(currentUserApps)
                .DistinctBy(x => x.Id)
                .OrderBy(x => x.Name)
                .ToArray();
        }
        else
        {
            // On a 32-bit system the plain path under the default view is the native list.
            IEnumerable<InstalledAppInfo> localMachineApps2 = await GetInstalledAppsInnerAsync(Registry.LocalMachine.OpenSubKey(UninstallRegistryPath));
            return localMachineApps1
                .Concat(localMachineApps2)
                .Concat(currentUserApps)
                .DistinctBy(x => x.Id)
                .OrderBy(x => x.Name)
                .ToArray();
        }
    }

    [SupportedOSPlatform("windows")]
    private async Task<IEnumerable<InstalledAppInfo>> GetInstalledAppsInnerAsync(RegistryKey? key)
    {
        // A missing registry key gives an empty list rather than an error.
        if (key == null)
        {
            return [];
        }

        var apps = new List<InstalledAppInfo>();
        // The recursive registry walk runs on the thread pool; apps is only read after the await
        // completes.
        await Task.Run(() =>
        {
            var results = Format(key);
            foreach (var subKeyName in results.Keys)
            {
                // Top-level values of the Uninstall key itself are not dictionaries and are
                // skipped; each subkey is one candidate app whose name is the uninstall Id.
                if (results[subKeyName] is Dictionary<string, object> d)
                {
                    InstalledAppRegistryData appRegistryData = new(subKeyName, d);
                    try
                    {
                        if (TryCreateValidInstalledAppInfo(appRegistryData, out InstalledAppInfo? installedApp))
                        {
                            apps.Add(installedApp);
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure on one entry is logged and skipped so the remaining entries
                        // are still processed.
                        Log.Error($"[InstalledApps] Failed to create installed app info {key.Name} {appRegistryData.DisplayName}", e);
                    }
                }
            }
        });
        return apps;
    }

    /// <summary>
    /// 检查并创建一个有效的 <c>InstalledAppInfo</c> 对象。
    /// </summary>
    /// <param name="data">已安装应用的注册表数据。</param>
    /// <param name="installedApp">如果创建成功，则为 <c>InstalledAppInfo</c> 对象，否则为 <c>null</c>。</param>
    /// <returns>
    /// 如果创建成功，则为 <c>true</c>，否则为 <c>false</c>。
    /// </returns>
    [SupportedOSPlatform("windows")]
    private bool TryCreateValidInstalledAppInfo(InstalledAppRegistryData data, [NotNullWhen(true)] out InstalledAppInfo? installedApp)
    {
        // Filters run in this order: system components, entries without UninstallString, ignored
        // uninstall Ids, ignored display names, no resolvable executable, then no icon in that
        // executable. Any failing check returns false with a null result.
        installedApp = null;
        // SystemComponent is usually a DWord; GetValue turns it into text, so a stored 1 compares
        // equal to "1".
        if (data.SystemComponent == "1")
        {
            return false;
        }

        // GetValue returns null only when the value is absent, so an empty UninstallString still
        // passes this check.
        if (data.UninstallString == null)
        {
            return false;
        }

        // Substring match against the subkey name, so an Id also matches when embedded in a longer
        // key name.
        if (_ignoreAppIds.Any(x => data.RegistryUninstallId.Contains(x)))
        {
            return false;
        }

        if (_ignoreApps.Any(x => data.DisplayName?.Contains(x) == true))
        {
            return false;
        }

        // No executable file name is passed, so the InstallLocation probe and the
        // versioned-subfolder probe inside TryGetExecutablePath are skipped.
        if (!TryGetExecutablePath(data, null, out var runPath))
        {
            return false;
        }

        // 再次校验启动路径是否有图标
        if (!WindowExtension.TryGetExeIcon(runPath))
        {
            return false;
        }

        string? displayIcon = data.DisplayIcon;
        installedApp = new InstalledAppInfo
        {
            Id = data.RegistryUninstallId,
            Name = data.DisplayName ?? string.Empty,
            ExecutablePath = runPath,
        };

        // A null DisplayIcon leaves IconPath null.
        string iconPath = displayIcon;
        if (displayIcon != null)
        {
            // DisplayIcon values that name neither an .exe nor an .lnk (for example an .ico) are
            // replaced by the executable path.
            if (!displayIcon.Contains(".exe") && !displayIcon.Contains(".lnk"))
            {
                iconPath = runPath;
            }
            else
            {
                // A value starting with a quote drops its first and last characters.
                if (displayIcon[0] == '"')
                {
                    iconPath = displayIcon.Substring(1, displayIcon.Length - 2);
                }

                // Both a full-width and an ASCII comma are accepted as the separator before an
                // icon index. Example: "C:\App\app.exe,0" has the comma at offset 14, so the path
                // becomes "C:\App\app.exe".
                int offset = displayIcon.IndexOf('，');
                if (offset < 0)
                    offset = displayIcon.IndexOf(',');

                // An offset of 0 is ignored as well, so a value that starts with a comma is not
                // cut to an empty string.
                if (offset > 0)
                {
                    iconPath = displayIcon.Substring(0, offset);
                }
            }
        }
        installedApp.IconPath = iconPath;

        return true;
    }

    [SupportedOSPlatform("windows")]
    private Dictionary<string, object> Format(RegistryKey key)
    {
        // Recursively copies a key into nested dictionaries: values become entries, and each
        // openable subkey becomes a dictionary under its own name.
        Dictionary<string, object> result = [];
        foreach (var valueName in key.GetValueNames())
        {
            var valueKind = key.GetValueKind(valueName);
            // Only String and DWord values are kept; other kinds such as ExpandString or
            // MultiString are left out, so properties reading them return null.
            if (valueKind == RegistryValueKind.String || valueKind == RegistryValueKind.DWord)
            {
                result.Add(valueName, key.GetValue(valueName));
            }
        }

        foreach (var subKeyName in key.GetSubKeyNames())
        {
            // 一些应用在这种设计下却没有子项
            if (key.OpenSubKey(subKeyName) is {} subKey)
            {
                // Recursion means every nested subkey of each uninstall entry is read too.
                result.Add(subKeyName, Format(subKey));
            }
        }
        return result;
    }

    [SupportedOSPlatform("windows")]
    public static bool TryGetExecutablePath(InstalledAppRegistryData appRegistryData, string? executableFileName, out string runPath)
    {
        // Tries five sources in order and returns at the first hit; runPath stays empty when none
        // succeeds.
        runPath = string.Empty;

        // 有些特殊名字的exe，需要通过注册表中Software下只有该应用和过滤签名获取exe路径
        // 例如2346邮件客户端
        if (!string.IsNullOrEmpty(appRegistryData.DisplayIcon)
            && appRegistryData.DisplayIcon.ToLowerInvariant().Contains(SpecialExeSuffix) && !string.IsNullOrEmpty(appRegistryData.Publisher))
        {
            // Applies only to entries whose DisplayIcon contains the launcher suffix and that have
            // a Publisher; the publisher name is used directly as a key name under Software.
            string publishSoftware = $@"Software\{appRegistryData.Publisher}";
            RegistryKey? publishSoftwareKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(publishSoftware);
            // The 32-bit view is tried first and the 64-bit view only when that key is missing.
            publishSoftwareKey ??= RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(publishSoftware);
            // 获取子项列表，每个子项需要获取code和ActualExePath，匹配code就可以取到实际的exe路径
            var subKeys = publishSoftwareKey?.GetSubKeyNames();
            if (subKeys != null && subKeys.Any())
            {
                foreach (var subName in subKeys)
                {
                    var subKey = publishSoftwareKey!.OpenSubKey(subName);
                    // A subkey matches when its "code" value equals this entry's uninstall Id; its
                    // "ActualExePath" is then the launch path, if non-empty.
                    if (subKey?.GetValue("code")?.ToString() == appRegistryData.RegistryUninstallId)
                    {
                        var executePath = subKey.GetValue("ActualExePath")?.ToString();
                        if (!string.IsNullOrEmpty(executePath))
                        {
                            runPath = executePath;
                            return true;
                        }
                    }
                }
            }
        }

        // 优先从安装位置下查找启动exe
        if (!string.IsNullOrEmpty(appRegistryData.InstallLocation) && !string.IsNullOrEmpty(executableFileName))
        {
            // Only used when a caller passes an executable file name and the install location is
            // known.
            var executablePath = Path.Combine(appRegistryData.InstallLocation, executableFileName);
            if (File.Exists(executablePath))
            {
                runPath = executablePath;
                return true;
            }
        }

        // Quotes are removed so a quoted DisplayIcon can be tested with File.Exists.
        string? displayIcon = appRegistryData.DisplayIcon?.Replace("\"", "");

        if (!string.IsNullOrEmpty(displayIcon) && File.Exists(displayIcon))
        {
            string fileExtension = Path.GetExtension(displayIcon);

            // The extension test is case-insensitive; an existing .exe icon source is taken as the
            // launch path.
            if (!string.IsNullOrEmpty(fileExtension) && fileExtension.ToLower().Equals(".exe"))
            {
                runPath = displayIcon;
                return true;
            }

            if (!string.IsNullOrEmpty(appRegistryData.DisplayVersion) && !string.IsNullOrEmpty(executableFileName))
            {
                // Probes a versioned subfolder next to the icon. Example: icon
                // C:\Apps\Foo\foo.ico, version 1.2 and file bar.exe give
                // C:\Apps\Foo\Foo_1.2\bar\bar.exe.
                var iconPath = Path.GetDirectoryName(displayIcon);
                if (!string.IsNullOrEmpty(iconPath))
                {
                    var rootDic = Path.GetFileName(iconPath);
                    var basePath = Path.GetFileNameWithoutExtension(executableFileName);

                    var subDir = Path.Combine(iconPath, rootDic + "_" + appRegistryData.DisplayVersion, basePath, executableFileName);
                    if (File.Exists(subDir))
                    {
                        runPath = subDir;
                        return true;
                    }
                }
            }
        }

        // 如果DisplayIcon包含.exe那么截取作为启动路径
        if (!string.IsNullOrEmpty(displayIcon) && displayIcon.Contains(".exe"))
        {
            // Cuts DisplayIcon at its first ".exe" and appends the extension back, which drops a
            // trailing icon index. Example: "C:\A\b.exe,0" yields "C:\A\b.exe". The match is
            // case-sensitive, so ".EXE" is not cut here.
            var parseInfo = displayIcon.Split([".exe"], StringSplitOptions.RemoveEmptyEntries);
            if (parseInfo.Length > 0)
            {
                if (File.Exists(parseInfo[0] + ".exe"))
                {
                    runPath = parseInfo[0] + ".exe";
                    return true;
                }
            }
        }

        // 如果前面两个都获取不到，那么可能是因为安装位置不是写在DisplayIcon中的，需要单独写个事件检测启动目录下的exe获取图标
        // 没有名字则无法判断，默认：假设启动exe的名字里包含安装位置最后的文件夹名称
        if (!string.IsNullOrEmpty(appRegistryData.InstallLocation) && !string.IsNullOrEmpty(appRegistryData.DisplayName))
        {
            // Guesses an executable named after the last folder of InstallLocation. Example:
            // C:\Program Files\Foo leads to C:\Program Files\Foo\Foo.exe.
            var installPath = Path.Combine(appRegistryData.InstallLocation, Path.GetFileName(appRegistryData.InstallLocation) + ".exe");
            if (File.Exists(installPath))
            {
                runPath = installPath;
                return true;
            }
        }

        return false;
    }

    [SupportedOSPlatform("windows")]
    private Task<IEnumerable<InstalledAppInfo>> GetDesktopShortcutsAsync() =>
        Task.FromResult(GetDesktopShortcuts());

    [SupportedOSPlatform("windows")]
    private IEnumerable<InstalledAppInfo> GetDesktopShortcuts()
    {
        // Shortcuts are kept only when their target exists and has exactly the extension ".exe";
        // the comparison is case-sensitive.
        List<ShortcutInfo> shortcuts = WindowExtension.GetDesktopShortcuts();
        List<InstalledAppInfo> apps = [];
        foreach (ShortcutInfo shortcut in shortcuts)
        {
            if (string.IsNullOrEmpty(shortcut.Target) || !File.Exists(shortcut.Target) || Path.GetExtension(shortcut.Target) != ".exe")
                continue;

            // The shortcut's file name is the Id, and the target doubles as the icon source when
            // the shortcut has no IconLocation.
            apps.Add(new InstalledAppInfo
            {
                Id = Path.GetFileName(shortcut.Path),
                Name = shortcut.Name ?? string.Empty,
                ExecutablePath = shortcut.Target ?? string.Empty,
                IconPath = string.IsNullOrEmpty(shortcut.IconLocation) ? shortcut.Target : shortcut.IconLocation,
                Arguments = shortcut.Arguments ?? string.Empty,
            });
        }
        return apps;
    }

    /// <summary>
    /// The WOW6432Node path holds 32-bit apps on 64-bit Windows.
    /// </summary>
    private const string UninstallRegistryPath32 = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

    private const string UninstallRegistryPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
}

/// <summary>
/// 已安装应用注册表数据。
/// </summary>
[DebuggerDisplay("{RegistryUninstallId} - {DisplayName}")]
public class InstalledAppRegistryData
{
    /// <summary>
    /// 已安装应用注册表数据。
    /// </summary>
    public InstalledAppRegistryData(
        string registryUninstallId,
        Dictionary<string, object> data)
    {
        // data is the dictionary built by Format for one uninstall subkey; it is kept by
        // reference.
        RegistryUninstallId = registryUninstallId;
        _data = data;
    }

    /// <summary>
    /// Holds the raw String and DWord values; nested subkey dictionaries may appear here too but
    /// are not read by the properties.
    /// </summary>
    private readonly Dictionary<string, object> _data;

    /// <summary>
    /// 在注册表中的卸载ID。
    /// </summary>
    public string RegistryUninstallId { get; }

    /// <summary>
    /// 应用名字。
    /// </summary>
    public string? DisplayName => GetValue("DisplayName");

    /// <summary>
    /// 应用版本。
    /// </summary>
    public string? DisplayVersion => GetValue("DisplayVersion");

    /// <summary>
    /// 卸载程序路径。
    /// </summary>
    public string? UninstallString => GetValue("UninstallString");

    /// <summary>
    /// 应用发布者。
    /// </summary>
    public string? Publisher => GetValue("Publisher");

    /// <summary>
    /// 图标位置。
    /// </summary>
    public string? DisplayIcon => GetValue("DisplayIcon");

    /// <summary>
    /// 安装位置。
    /// </summary>
    public string? InstallLocation => GetValue("InstallLocation");

    /// <summary>
    /// 静默卸载程序路径。
    /// </summary>
    public string? QuietUninstallString => GetValue("QuietUninstallString");

    /// <summary>
    /// 是否属于系统应用。
    /// </summary>
    public string? SystemComponent => GetValue("SystemComponent");

    /// <summary>
    /// A key that is present but holds a null value gives an empty string, while a missing key
    /// gives null. Callers such as the UninstallString check rely on that difference.
    /// </summary>
    private string? GetValue(string key)
    {
        if (_data.TryGetValue(key, out object? v))
        {
            return v?.ToString() ?? string.Empty;
        }

        // 必须返回 null
        return null;
    }
}
