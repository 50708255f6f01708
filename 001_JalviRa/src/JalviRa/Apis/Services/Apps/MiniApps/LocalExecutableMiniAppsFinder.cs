/*
 * Discovers locally installed mini apps and turns each one into a LocalExecutableMiniAppInfo. Find
 * picks a branch by platform. On Linux, every file in /etc/JalviRa/MiniApps is parsed as a conf
 * file with a MiniApp section. On Windows, each subkey under the 32-bit LocalMachine QuickTool key
 * is read value by value. Both branches drop entries that lack an id, name or executable path, log
 * why, and fall back to Name when no localized display name is found; on Windows, subkeys that are
 * still incomplete are retried briefly before being skipped.
 */
using System.Globalization;
using System.Runtime.Versioning;
using DotNetCampus.Logging;
using JalviRa.Framework.IO;
using JalviRa.Native.Windows.NativeHelpers.Registry;
using JalviRa.Utils.IO;
using Microsoft.Win32;


namespace JalviRa.Apis.Services.Apps.MiniApps;

internal class LocalExecutableMiniAppsFinder : IMiniAppFinder
{
    /// <summary>
    /// Any platform other than Linux or Windows throws PlatformNotSupportedException instead of
    /// returning an empty list.
    /// </summary>
    public async Task<IEnumerable<MiniAppInfo>> Find()
    {
        if (OperatingSystem.IsLinux())
        {
            return await FindMiniAppsOnLinux();
        }
        else if (OperatingSystem.IsWindows())
        {
            return await FindMiniAppsOnWindows();
        }
        else
        {
            throw new PlatformNotSupportedException();
        }
    }

    [SupportedOSPlatform("linux")]
    static async Task<IEnumerable<LocalExecutableMiniAppInfo>> FindMiniAppsOnLinux()
    {
        List<LocalExecutableMiniAppInfo> miniApps = new();
        // The directory is fixed, and a missing directory yields no apps rather than an error.
        miniApps.AddRange(FindFromPredefinedMiniAppDirectory("/etc/JalviRa/MiniApps"));
        return miniApps;
    }

    [SupportedOSPlatform("linux")]
    private static IEnumerable<LocalExecutableMiniAppInfo> FindFromPredefinedMiniAppDirectory(string configDirectoryPath)
    {
        DirectoryInfo configDirectory = new(configDirectoryPath);
        // Returns empty without logging, unlike the empty-directory case below.
        if (!configDirectory.Exists)
        {
            return [];
        }

        // Every file is taken regardless of extension; files that do not parse into a valid entry
        // are dropped afterwards.
        FileInfo[] files = configDirectory.GetFiles();
        if (files.Length == 0)
        {
            Log.Info($@"[MiniApp] No mini apps found in {configDirectoryPath}.");
            return [];
        }

        // TryParseMiniAppConfigFile returns null for invalid files, and OfType removes those
        // nulls, so only complete entries remain.
        return files.Select(x => TryParseMiniAppConfigFile(new FilePath(x.FullName))).OfType<LocalExecutableMiniAppInfo>();
    }
    [SupportedOSPlatform("linux")]
    private static LocalExecutableMiniAppInfo? TryParseMiniAppConfigFile(FilePath configFile)
    {
        string fileName = configFile.Name;
        ConfParser parser = new();
        // Only keys inside the MiniApp section are read, and a missing key gives null through
        // GetValueOrDefault.
        IReadOnlyDictionary<string, string> miniAppSection = parser.ParseSection(configFile, "MiniApp");

        string? id = miniAppSection.GetValueOrDefault("AppId");
        string? name = miniAppSection.GetValueOrDefault("AppName");
        // Tries the most specific language first, with hyphens turned into underscores. For an
        // en-US UI culture it tries DisplayName[en_US], then the parent key DisplayName[en], then
        // plain DisplayName. If all are absent, Name is used when the info is built.
        string? displayName = miniAppSection.GetValueOrDefault(
            "DisplayName[" + CultureInfo.CurrentUICulture.Name.Replace('-', '_') + ']') ?? miniAppSection.GetValueOrDefault("DisplayName[" + CultureInfo.CurrentUICulture.Parent.Name.Replace('-', '_') + ']') ?? miniAppSection.GetValueOrDefault("DisplayName");
        string? executablePath = miniAppSection.GetValueOrDefault("ExecutablePath");
        string? arguments = miniAppSection.GetValueOrDefault("Arguments");
        // These flags are true only for a case-insensitive "true"; a missing value or any other
        // value means false.
        bool isNeedPosition = string.Equals("true", miniAppSection.GetValueOrDefault("ArgumentWithAlignment"),
            StringComparison.OrdinalIgnoreCase);
        bool isNeedAuth = string.Equals("true", miniAppSection.GetValueOrDefault("IsNeedAuth"),
            StringComparison.OrdinalIgnoreCase);
        string? shortcutKey = miniAppSection.GetValueOrDefault("ShortcutKey");
        string? iconPath = miniAppSection.GetValueOrDefault("IconPath");
        // Parsed with the invariant culture; a missing or non-integer value gives priority 0.
        int priority = int.TryParse(miniAppSection.GetValueOrDefault("Priority"), NumberStyles.Integer,
            CultureInfo.InvariantCulture, out int priorityInt) ? priorityInt : 0;
        var checkForUpdatesValue = miniAppSection.GetValueOrDefault("CheckForUpdates");
        // Unlike the other flags, update checks default to on: a missing or empty value means
        // true, "true" in any case means true, and anything else, such as "no", means false.
        bool shouldCheckForUpdates = string.IsNullOrEmpty(checkForUpdatesValue) ||
                                     string.Equals("true", checkForUpdatesValue, StringComparison.OrdinalIgnoreCase);
        // Id, name and executable path are required, and a value of only whitespace counts as
        // missing.
        if (string.IsNullOrWhiteSpace(id) || string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(executablePath))
        {
            Log.Info($"[MiniApp] Invalid mini app info: {fileName}");
            return null;
        }

        // IconPath is resolved against this directory; Path.Combine returns an absolute iconPath
        // unchanged, so only relative paths become relative to the config file.
        string directoryPath = configFile.Directory.FullName;

        return new LocalExecutableMiniAppInfo()
        {
            Id = id,
            Name = name,
            DisplayName = displayName ?? name,
            SimplifiedChineseName = miniAppSection.GetValueOrDefault("DisplayName[zh_CHS]"),
            TraditionalChineseName = miniAppSection.GetValueOrDefault("DisplayName[zh_CHT]"),
            EnglishName = miniAppSection.GetValueOrDefault("DisplayName[en]"),
            Priority = priority,
            IsNew = false,
            IsNeedAuth = isNeedAuth,
            ArgumentWithAlignment = isNeedPosition,
            ExecutablePath = executablePath,
            Arguments = arguments,
            IconPath = iconPath is null ? null : Path.Combine(directoryPath, iconPath),
            ShortcutKey = shortcutKey,
            CheckForUpdates = shouldCheckForUpdates
        };
    }

    [SupportedOSPlatform("windows")]
    static async Task<IEnumerable<LocalExecutableMiniAppInfo>> FindMiniAppsOnWindows()
    {
        // Only the LocalMachine hive is searched.
        List<LocalExecutableMiniAppInfo> miniApps = new();

        //查找本机的程序  
        miniApps.AddRange(await FindFromRegistry(RegistryHive.LocalMachine));

        return miniApps;
    }

    [SupportedOSPlatform("windows")]
    private static async Task<IEnumerable<LocalExecutableMiniAppInfo>> FindFromRegistry(RegistryHive hive)
    {
        using RegistryKey? key = RegistryKey.OpenBaseKey(hive, RegistryView.Registry32)
            .OpenSubKey(@"SOFTWARE\ResidentSideBar\QuickTool");

        // A missing QuickTool key is treated like a key with no subkeys, so both cases log and
        // return empty.
        string[] subkeyNames = key?.GetSubKeyNames() ?? [];
        if (subkeyNames.Length == 0)
        {
            Log.Info($@"[MiniApp] No mini apps found in {hive}.");
            return [];
        }

        List<LocalExecutableMiniAppInfo> result = new(subkeyNames.Length);
        // Each subkey name is taken as an app id and used to build the key path that
        // TryReadMiniAppRegistry reads.
        foreach (var appId in subkeyNames)
        {
            // 安装过程中会存在将表示一个 MiniApp 的注册表分成多次写入的情况，需要在这里做兼容  
            LocalExecutableMiniAppInfo? info = TryReadMiniAppRegistry(hive, $@"SOFTWARE\ResidentSideBar\QuickTool\{appId}");

            // The prefix decrement allows four retries: count goes 4, 3, 2, 1 and stops at 0. A
            // key that never becomes valid is therefore read five times, with 800 ms of waiting in
            // total. Once info is non-null, the short-circuit ends the loop without touching
            // count.
            for (int count = 5; info is null && --count > 0;)
            {
                // 在安装器写入注册表时，有时会出现还没有写完 MiniApp 的全部数据就开始遍历的情况  
                // 所以这里要等一等  
                await Task.Delay(200).ConfigureAwait(false);

                info = TryReadMiniAppRegistry(
                    hive, $@"SOFTWARE\ResidentSideBar\QuickTool\{appId}");
            }

            // Subkeys that are still invalid after the retries are skipped, and the rest keep
            // registry enumeration order.
            if (info is not null)
            {
                result.Add(info);
            }
        }
        return result;
    }

    /// <summary>
    /// Each value is read separately through RegistryScripts.Read32 with the same key path, and
    /// null means the value is absent; a null id, name or executable path rejects the entry.
    /// </summary>
    [SupportedOSPlatform("windows")]
    private static LocalExecutableMiniAppInfo? TryReadMiniAppRegistry(RegistryHive hive, string keyPath)
    {
        string? id = RegistryScripts.Read32(hive, keyPath, "appid");
        string? name = RegistryScripts.Read32(hive, keyPath, "appName");
        string? executablePath = RegistryScripts.Read32(hive, keyPath, "exePath");
        // The display name is looked up under value names built from the parent of the UI culture.
        // It tries that culture's name first, then its two-letter ISO code joined by a hyphen to
        // its three-letter Windows language name, then default_lan.
        string? displayName = RegistryScripts.Read32(hive, keyPath, CultureInfo.CurrentUICulture.Parent.Name) ??
                              RegistryScripts.Read32(hive, keyPath, CultureInfo.CurrentUICulture.Parent.TwoLetterISOLanguageName +
                                                                    "-" +
                                                                    CultureInfo.CurrentUICulture.Parent
                                                                        .ThreeLetterWindowsLanguageName) ??
                              RegistryScripts.Read32(hive, keyPath, "default_lan"
                              );
        bool isNeedPosition = string.Equals(
            "true",
            RegistryScripts.Read32(hive, keyPath, "isNeedPosition"),
            StringComparison.OrdinalIgnoreCase);
        bool isNew = string.Equals(
            "true",
            RegistryScripts.Read32(hive, keyPath, "isNew"),
            StringComparison.OrdinalIgnoreCase);
        bool isNeedAuth = string.Equals(
            "true",
            RegistryScripts.Read32(hive, keyPath, "isNeedAuth"),
            StringComparison.OrdinalIgnoreCase);
        string? shortcutKey = RegistryScripts.Read32(hive, keyPath, "shortcut");
        string? iconPath = RegistryScripts.Read32(hive, keyPath, "iconPath");
        string? arguments = RegistryScripts.Read32(hive, keyPath, "params");
        // Parsed with the current culture rather than the invariant one; a missing or invalid
        // value gives 0.
        int priority = int.TryParse(RegistryScripts.Read32(hive, keyPath, "priority"), out int priorityInt) ? priorityInt : 0;
        // Only null rejects here, so unlike the Linux parser, empty or whitespace values pass.
        if (id is null || name is null || executablePath is null)
        {

            Log.Info($"[MiniApp] Invalid mini app info: {keyPath}");
            return null;
        }

        // An entry whose executable is not on disk also returns null, and the retry loop in
        // FindFromRegistry treats that the same as incomplete data.
        if (!File.Exists(executablePath))
        {
            Log.Info($"[MiniApp] MiniApp exe not found: {executablePath}");
            return null;
        }

        // IconPath is kept as stored, and IsNew comes from the registry rather than being fixed to
        // false.
        return new LocalExecutableMiniAppInfo()
        {
            Id = id,
            Name = name,
            DisplayName = displayName ?? name,
            SimplifiedChineseName = RegistryScripts.Read32(hive, keyPath, "zh-CHS"),
            TraditionalChineseName = RegistryScripts.Read32(hive, keyPath, "zh-CHT"),
            EnglishName = RegistryScripts.Read32(hive, keyPath, "en"),
            Priority = priority,
            IsNew = isNew,
            IsNeedAuth = isNeedAuth,
            ArgumentWithAlignment = isNeedPosition,
            ExecutablePath = executablePath,
            Arguments = arguments,
            IconPath = iconPath,
            ShortcutKey = shortcutKey
        };
    }
}
