/*
 * Keeps a process-wide snapshot of installed apps. The snapshot is refreshed on a thread-pool task
 * at construction and again each time InstalledAppsMonitor reports a change. Until the first
 * search finishes, InstalledApps is empty. Each finished search replaces the whole array and then
 * raises InstalledAppsChanged on that background thread. A lookup by executable path returns the
 * first app whose check accepts the path, or null.
 */
using System.Collections.Immutable;
using JalviRa.Apis.Services.Apps;
using JalviRa.Apis.Services.Apps.InstalledApps;

namespace JalviRa.Utils.Apps;

public class InstalledAppsManager
{
    private ImmutableArray<InstalledAppInfo>? _installedApps;

    public static InstalledAppsManager Instance { get; } = new InstalledAppsManager();
    public event EventHandler? InstalledAppsChanged;

    public ImmutableArray<InstalledAppInfo> InstalledApps => _installedApps ?? [];
    public InstalledAppInfo? GetInstalledAppInfoByExecutablePath(string executablePath)
    {
        var installedApps = InstalledApps;
        var appInfo = installedApps.FirstOrDefault(app => app.AreExecutablesMaybeTheSameProduct(executablePath));
        return appInfo;
    }


    private InstalledAppsManager()
    {
        EnsureGetInstalledApps();
        InstalledAppsMonitor.Instance.InstalledAppsChanged += (sender, args) => EnsureGetInstalledApps();
    }

    private void EnsureGetInstalledApps()
    {
        _ = Task.Run(GetInstalledApps);
    }

    private void OnInstalledAppsChanged()
    {
        InstalledAppsChanged?.Invoke(this, EventArgs.Empty);
    }

    private async Task GetInstalledApps()
    {
        var appInfos = await new InstalledAppsFinder().Find();
        _installedApps = appInfos.ToImmutableArray();
        OnInstalledAppsChanged();
    }
}
