/*
 * Opens a URL in a browser: on Linux by handing it to xdg-open, and on Windows by walking a fixed
 * priority list of launch strategies on a background task until one reports success. Each Windows
 * strategy either asks the shell to open the URL or starts an executable whose path is read from a
 * registry ProgId's open command. Failures are logged and become false or an empty path, so the
 * walk moves on to the next strategy.
 */
using System.Diagnostics;
using System.Runtime.Versioning;
using DotNetCampus.Logging;
using Microsoft.Win32;

namespace JalviRa.Utils;

public static class Explorer
{
    // 浏览器调起优先级
    private static readonly List<Func<string, bool>> _funcs = new()
    {
        TryOpenByShell,
        TryOpenByShellWithHttp,
        TryOpenByUserSettingExplore,
        TryOpenByDefaultExplore,
        TryOpenByEdge,
        TryOpenByChrome,
        TryOpenBy360Explore,
        TryOpenByIE
    };

    /// <summary>
    /// 打开指定 URL
    /// </summary>
    /// <param name="url"></param>
    public static void OpenLink(string url)
    {
        // Platforms other than Linux and Windows throw instead of silently doing nothing.
        if (OperatingSystem.IsLinux())
        {
            OpenLinkOnLinux(url);
        }
        else if (OperatingSystem.IsWindows())
        {
            OpenLinkOnWindows(url);
        }
        else
        {
            throw new PlatformNotSupportedException();
        }
    }

    [SupportedOSPlatform("linux")]
    private static void OpenLinkOnLinux(string url)
    {
        try
        {
            // Exceptions from starting the process are logged and swallowed, so the caller never
            // sees a failure.
            Process.Start(new ProcessStartInfo("xdg-open")
            {
                Arguments = url ?? "",
                UseShellExecute = true
            });
        }
        catch (Exception e)
        {
            Log.Error($"OpenLinkOnLinux Failed, url: {url}", e);
        }
    }

    [SupportedOSPlatform("windows")]
    private static void OpenLinkOnWindows(string sUrl)
    {
        // The task is not awaited, so this method returns before any browser starts, and errors
        // show up only in the log.
        Task.Run(() =>
        {
            try
            {
                foreach (var func in _funcs)
                {
                    // The first strategy that returns true ends the walk. If every strategy
                    // returns false, the only result is their log entries.
                    if (func.Invoke(sUrl))
                    {
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
            }
        });
    }

    private static bool TryOpenByShell(string url)
    {
        try
        {
            // Success means only that Process.Start did not throw. The shell picks the handler
            // registered for the URL's scheme.
            Process.Start(new ProcessStartInfo(url)
            {
                UseShellExecute = true
            });
            return true;
        }
        catch (Exception e)
        {
            Log.Error($"TryOpenByShell Failed, url: {url}", e);
            return false;
        }
    }

    [SupportedOSPlatform("windows")]
    private static bool TryOpenByShellWithHttp(string url)
    {
        return TryOpenByShell($"http://{url}");
    }

    [SupportedOSPlatform("windows")]
    private static bool TryOpenByDefaultExplore(string url)
    {
        return TryOpenBySpecificExplore(GetDefaultExplorePath(), url);
    }

    [SupportedOSPlatform("windows")]
    private static bool TryOpenByChrome(string url)
    {
        return TryOpenBySpecificExplore(GetChromeExplorePath(), url);
    }

    [SupportedOSPlatform("windows")]
    private static bool TryOpenByEdge(string url)
    {
        return TryOpenBySpecificExplore(GetEdgeExplorePath(), url);
    }

    [SupportedOSPlatform("windows")]
    private static bool TryOpenBy360Explore(string url)
    {
        return TryOpenBySpecificExplore(Get360ExplorePath(), url);
    }

    private static bool TryOpenByIE(string url)
    {
        return TryOpenBySpecificExplore("IExplore.exe", url);
    }

    private static bool TryOpenBySpecificExplore(string explorerPath, string url)
    {
        // An empty path means the registry lookup failed, so nothing is started.
        if (string.IsNullOrEmpty(explorerPath))
        {
            return false;
        }
        
        try
        {
            Process.Start(explorerPath, url);
            return true;
        }
        catch (Exception e)
        {
            Log.Error($"TryOpenBySpecificExplore Failed, explorer: {explorerPath} url: {url}", e);
            return false;
        }
    }

    [SupportedOSPlatform("windows")]
    private static bool TryOpenByUserSettingExplore(string url)
    {
        // This call sits outside the try because GetUserSettingExplorePath catches its own
        // exceptions and returns empty.
        var path = GetUserSettingExplorePath();
        try
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
        
            Process.Start(path, url);
            return true;
        }
        catch (Exception e)
        {
            Log.Error($"TryOpenByUserSettingExplore Failed, explorer: {path} url: {url}", e);
            return false;
        }
    }

    [SupportedOSPlatform("windows")]
    private static string GetUserSettingExplorePath()
    {
        try
        {
            var userChoice =
                Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice");
            var progId = userChoice?.GetValue("ProgId")?.ToString();
            if (!string.IsNullOrEmpty(progId))
            {
                var command = Registry.ClassesRoot.OpenSubKey($@"{progId}\shell\open\command\");
                // Expects the command to start with a quoted path: "C:\x\b.exe" -- "%1" splits
                // into ["", "C:\x\b.exe", ...], so index 1 is the path. A command with no quote
                // throws here, and the catch turns that into an empty result.
                var path = command?.GetValue("")?.ToString()?.Split('"')[1];
                return path ?? string.Empty;
            }
        }
        catch (Exception e)
        {
            Log.Error("GetUserSettingExplorePath Failed", e);
        }

        return string.Empty;
    }

    [SupportedOSPlatform("windows")]
    private static string GetDefaultExplorePath()
    {
        // Reads the machine-wide http class's open command, not the per-user choice.
        return GetSpecificExplorePath("http");
    }

    [SupportedOSPlatform("windows")]
    private static string GetChromeExplorePath()
    {
        return GetSpecificExplorePath("ChromeHTML");
    }

    [SupportedOSPlatform("windows")]
    private static string GetEdgeExplorePath()
    {
        return GetSpecificExplorePath("MSEdgeHTM");
    }

    [SupportedOSPlatform("windows")]
    private static string Get360ExplorePath()
    {
        return GetSpecificExplorePath("360SeSES");
    }

    [SupportedOSPlatform("windows")]
    private static string GetSpecificExplorePath(string registryKey)
    {
        try
        {
            var command = Registry.ClassesRoot.OpenSubKey($@"{registryKey}\shell\open\command\");
            // Uses the same quoted-path extraction as GetUserSettingExplorePath. A missing key or
            // value yields an empty string through the null-conditional chain.
            var path = command?.GetValue("")?.ToString()?.Split('"')[1];
            return path ?? string.Empty;
        }
        catch (Exception e)
        {
            Log.Error($"Get {registryKey} ExplorePath Failed", e);
        }

        return string.Empty;
    }
}
