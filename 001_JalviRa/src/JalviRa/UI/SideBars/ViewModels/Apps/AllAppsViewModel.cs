using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Threading;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using dotnetCampus.Threading.Reentrancy;
using JalviRa.Apis.Services.Apps.InstalledApps;
using JalviRa.Apis.Services.Apps.PinnedApps;
using JalviRa.Apis.Services.Apps.PinnedApps.Configs;
using JalviRa.Framework.Mvvm;
using JalviRa.UI.Core;
using JalviRa.UI.Utils;
using JalviRa.Utils.Apps;
using JalviRa.Utils.ComponentModel;
using ReactiveUI;

namespace JalviRa.UI.SideBars.ViewModels.Apps;

/// <summary>
/// The "all apps" page of the side panel: every installed app, the pinned ones first, each of
/// which can be pinned or unpinned from its context menu.
/// </summary>
public class AllAppsViewModel : ServiceViewModel, ISideBarDataProvider
{
    private readonly ReentrancyTask<bool, bool> _updateDataTask;

    public AllAppsViewModel()
    {
        var pinnedAppConfig = Container.Current.EnsureGet<IPinnedAppConfigProvider>();
        // Changes made elsewhere (the settings pages, the local apps list) refresh this list too.
        pinnedAppConfig.PinnedAppsUpdated += (_, _) => Dispatcher.UIThread.InvokeAsync(() => _updateDataTask!.InvokeAsync(true));
        pinnedAppConfig.PinnedAppsRemoved += (_, _) => Dispatcher.UIThread.InvokeAsync(() => _updateDataTask!.InvokeAsync(true));

        // Keep-last task: overlapping refresh requests collapse into one run after the current one.
        _updateDataTask = new KeepLastReentrancyTask<bool, bool>(async _ =>
        {
            await UpdateAppCollection();
            return true;
        }, true);
    }

    public ObservableCollection<IAppViewModel> Apps { get; } = new();

    private bool _hasPinnedApps;

    public bool HasPinnedApps
    {
        get => _hasPinnedApps;
        private set => this.RaiseAndSetIfChanged(ref _hasPinnedApps, value);
    }

    public async Task UpdateDataAsync()
    {
        if (Design.IsDesignMode)
        {
            return;
        }

        await _updateDataTask.InvokeAsync(true);
    }

    /// <summary>
    /// 固定程序。
    /// </summary>
    /// <param name="appInfo">该程序的信息。</param>
    public void PinApp(InstalledAppInfo appInfo)
    {
        Container.Current.EnsureGet<IPinnedAppConfigProvider>().PinApp(appInfo.Id);
        _ = _updateDataTask.InvokeAsync(true);
    }

    /// <summary>
    /// 取消固定程序。
    /// </summary>
    /// <param name="id">程序的 id 。</param>
    public void UnpinApp(string id)
    {
        Container.Current.EnsureGet<IPinnedAppConfigProvider>().UnpinApp(id);
        _ = _updateDataTask.InvokeAsync(true);
    }

    /// <summary>
    /// Lists the pinned apps in their configured order, then every other installed app.
    /// </summary>
    private async Task UpdateAppCollection()
    {
        var pinnedApps = await Container.Current.EnsureGet<IPinnedAppConfigProvider>().GetPinnedAppsConfigAsync();
        var pinnedIds = pinnedApps.Select(x => x.Id).ToImmutableHashSet();
        var otherApps = InstalledAppsManager.Instance.InstalledApps.Where(x => !pinnedIds.Contains(x.Id));

        await Dispatcher.UIThread.InvokeAsync(async () =>
        {
            Apps.UpdateIfChanged(pinnedApps.Concat(otherApps).Select(x => (IAppViewModel)new InstalledAppViewModel(x)),
                x => x.EqualityKey);
            HasPinnedApps = pinnedApps.Length > 0;

            var desiredIconSize = UIConstValues.GetUIScaledAppIconSize(40);
            for (var i = 0; i < Apps.Count; i++)
            {
                var app = (InstalledAppViewModel)Apps[i];
                app.IsPinnedApp = i < pinnedApps.Length;
                app.IsLastPinnedApp = i == pinnedApps.Length - 1;
                await app.UpdateIconImageAsync(desiredIconSize);
            }
        });
    }
}
