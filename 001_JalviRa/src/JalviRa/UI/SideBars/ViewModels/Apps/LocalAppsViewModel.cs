/*
 * Builds the side bar's app list from two sources: pinned apps and user-visible top-level desktop
 * windows. Pinning and unpinning update a local snapshot and the config provider, and the
 * provider's events bring outside changes back onto the UI thread. Every refresh runs through one
 * reentrancy task that reads the current snapshots. It puts pinned apps first, followed by windows
 * that don't belong to them, and keeps at most five entries. The collection and icons are touched
 * only when the keyed contents differ.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Threading;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using DotNetCampus.Logging;
using dotnetCampus.Threading.Reentrancy;
using JalviRa.Apis.Services.Apps;
using JalviRa.Apis.Services.Apps.InstalledApps;
using JalviRa.Apis.Services.Apps.PinnedApps;
using JalviRa.Apis.Services.Apps.PinnedApps.Configs;
using JalviRa.Apis.Services.DesktopWindows;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Framework.Mvvm;
using JalviRa.Localizations;
using JalviRa.UI.Core;
using JalviRa.UI.SideBars.Views.Dialogs;
using JalviRa.UI.Utils;
using JalviRa.Utils.Apps;
using JalviRa.Utils.ComponentModel;
using ReactiveUI;
using ToastWindow = JalviRa.UI.SideBars.Views.Dialogs.ToastWindow;

namespace JalviRa.UI.SideBars.ViewModels.Apps;

public class LocalAppsViewModel : ServiceViewModel, ISideBarDataProvider
{
    private readonly DesktopWindowManager _windowManager = new();

    /// <summary>
    /// The current pinned snapshot is replaced, never mutated, so a refresh that is already running
    /// keeps a consistent array.
    /// </summary>
    private ImmutableArray<InstalledAppInfo> _pinnedApps = [];

    /// <summary>
    /// The latest window snapshot, replaced by UpdateDataAsync before it requests a refresh.
    /// </summary>
    private ImmutableArray<DesktopWindowInfo> _windows = [];

    public ObservableCollection<IAppViewModel> Apps { get; } = new();

    public LocalAppsViewModel()
    {
        var pinnedAppManager = Container.Current.EnsureGet<IPinnedAppConfigProvider>();
        pinnedAppManager.PinnedAppsUpdated += PinnedAppManagerOnPinnedAppsUpdated;
        pinnedAppManager.PinnedAppsRemoved += PinnedAppManagerOnPinnedAppsRemoved;

        // The delegate ignores its argument and reads the fields only when it actually runs, so a
        // deferred run uses the newest snapshots rather than those current when it was requested.
        _updateDataTask = new KeepLastReentrancyTask<bool, bool>(async _ =>
        {
            await UpdateAppCollection(_pinnedApps, _windows);
            return true;
        }, true);
    }

    private int _pinnedAppCount;

    public int PinnedAppCount
    {
        get => _pinnedAppCount;
        private set
        {
            this.RaiseAndSetIfChanged(ref _pinnedAppCount, value);
            // HasPinnedApps follows the count: for example, 0 gives false and 2 gives true.
            HasPinnedApps = value > 0;
        }
    }

    private bool _hasPinnedApps;

    public bool HasPinnedApps
    {
        get => _hasPinnedApps;
        private set => this.RaiseAndSetIfChanged(ref _hasPinnedApps, value);
    }

    private readonly ReentrancyTask<bool, bool> _updateDataTask;

    public async Task UpdateDataAsync()
    {
        if (Design.IsDesignMode)
        {
            return;
        }

        // Windows are re-queried only here; pin changes reuse the last window snapshot.
        _windows = await _windowManager.FindAllUserVisibleTopLevelWindowsAsync();
        await _updateDataTask.InvokeAsync(true);
    }

    /// <summary>
    /// A window can be pinned only if its executable path maps to an installed app; a window
    /// without a path returns false.
    /// </summary>
    public bool CanWindowPin(DesktopWindowInfo windowInfo)
    {
        if (windowInfo.ExecutablePath is null)
        {
            return false;
        }
        var result = InstalledAppsManager.Instance.GetInstalledAppInfoByExecutablePath(windowInfo.ExecutablePath);
        return result is not null;
    }

    /// <summary>
    /// 固定程序。
    /// </summary>
    /// <param name="windowInfo">该程序的窗口信息。</param>
    public void PinApp(DesktopWindowInfo windowInfo)
    {
        // 最多固定 3 个程序
        if (PinnedAppCount >= 3)
        {
            // With three or more apps already pinned, a toast is shown and nothing changes.
            var toast = new ToastWindow(Lang.Current.Toast.PinnedThreeAppsMost, TipColor.Blue);
            toast.Show();
            return;
        }

        // 遍历已固定的程序列表，如果该 window 中的程序已经固定过，则不再固定
        if (_pinnedApps.Any(a => (a).AreExecutablesMaybeTheSameProduct(windowInfo.ExecutablePath)))
        {
            return;
        }

        // Precondition: CanWindowPin returned true for this window, so the lookup finds an app.
        var appInfo = InstalledAppsManager.Instance.GetInstalledAppInfoByExecutablePath(windowInfo.ExecutablePath!);
        _pinnedApps = _pinnedApps.Add(appInfo!);

        var config = Container.Current.EnsureGet<IPinnedAppConfigProvider>();
        config.PinApp(appInfo!.Id);
        // The refresh is started without being awaited; the snapshot it reads has already been
        // updated above.
        _updateDataTask.InvokeAsync(true);
    }

    /// <summary>
    /// 取消固定程序。
    /// </summary>
    /// <param name="id">程序的 id 。</param>
    public void UnpinApp(string id)
    {
        // An unknown id does nothing, so unpinning the same id twice changes nothing the second
        // time.
        var appInfo = _pinnedApps.FirstOrDefault(a => a.Id == id);
        if (appInfo != null)
        {
            _pinnedApps = _pinnedApps.Remove(appInfo);
            var config = Container.Current.EnsureGet<IPinnedAppConfigProvider>();
            config.UnpinApp(appInfo.Id);
            _updateDataTask.InvokeAsync(true);
        }
    }

    /// <summary>
    /// 监听到固定列表中的应用数量改变（已来自外部改变固定列表），更新 UI。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void PinnedAppManagerOnPinnedAppsUpdated(object? sender, PinnedAppsEventArgs e)
    {
        // The event may arrive off the UI thread, so the snapshot swap and the refresh are
        // marshalled onto it.
        Dispatcher.UIThread.InvokeAsync(async () =>
        {
            _pinnedApps = e.PinnedApps;
            await _updateDataTask.InvokeAsync(true);
        });
    }

    /// <summary>
    /// 监听到固定列表中移除了某个应用（已来自外部改变固定列表），更新 UI。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void PinnedAppManagerOnPinnedAppsRemoved(object? sender, RemovePinnedAppEventArgs e)
    {
        Dispatcher.UIThread.InvokeAsync(() =>
        {
            // This goes through UnpinApp, which also tells the provider to unpin the id; if the id
            // is already gone from the snapshot, nothing happens.
            UnpinApp(e.Id);
        });
    }

    /// <summary>
    /// 根据固定的程序列表和应用列表刷新应用列表 UI。
    /// </summary>
    /// <param name="pinnedAppInfoList">固定的程序列表。</param>
    /// <param name="windowInfoList">窗口列表。</param>
    private async ValueTask UpdateAppCollection(ImmutableArray<InstalledAppInfo> pinnedAppInfoList,
        ImmutableArray<DesktopWindowInfo> windowInfoList)
    {
        // 将应用列表转换为本地应用视图模型列表
        var pinnedApps = pinnedAppInfoList.Select((x) => new InstalledAppViewModel(x));
        // 遍历应用列表，筛选出不属于固定程序的窗口，并将其转换为窗口视图模型列表
        var runningApps =
            windowInfoList
                .Where(w => _pinnedApps.All(p => !p.AreExecutablesMaybeTheSameProduct(w.ExecutablePath)))
                .Select(x => new DesktopWindowViewModel(_windowManager, x));

        // 将本地应用视图模型列表和窗口视图模型列表合并，并取前五个视图模型
        var views = pinnedApps.Concat(runningApps.OfType<IAppViewModel>()).Take(5);

        // 只在数据变化时才更新。
        var isChanged = Apps.UpdateIfChanged(views, x => x.EqualityKey);
        // Nothing below runs when the keyed contents are unchanged, so flags and icons are
        // reapplied only after a change.
        if (isChanged)
        {
            PinnedAppCount = pinnedAppInfoList.Length;

            // Base icon size of 40, adjusted for the UI scale.
            var desiredIconSize = UIConstValues.GetUIScaledAppIconSize(40);
            for (int i = 0; i < Apps.Count; i++)
            {
                var app = Apps[i];
                if (app is InstalledAppViewModel pinnedApp)
                {
                    // Pinned apps sit at the front, so the index decides the flags: with 2 pinned,
                    // indices 0 and 1 are pinned and index 1 is the last pinned app.
                    pinnedApp.IsPinnedApp = i <= pinnedAppInfoList.Length - 1;
                    pinnedApp.IsLastPinnedApp = i == pinnedAppInfoList.Length - 1;
                }

                // Icons load one after another; an installed app view model skips loading when it
                // already has a bitmap.
                await app.UpdateIconImageAsync(desiredIconSize);
            }
        }
    }

    /// <summary>
    /// Marked Conditional on DEBUG, so calls to it are dropped from other builds; it logs each
    /// entry's kind, identity and icon state.
    /// </summary>
    [Conditional("DEBUG")]
    private void DebugLogApps(IEnumerable<IAppViewModel> apps)
    {
        foreach (var app in apps)
        {
            var iconText = app.Icon is { } icon
                ? $"Bitmap: {icon.PixelSize.Width}×{icon.PixelSize.Height} Path: {app.IconPath ?? "null"}"
                : $"Bitmap: null Path: {app.IconPath ?? "null"}";
            var appText = app switch
            {
                InstalledAppViewModel pinnedApp => $"[PinnedApp] {pinnedApp.Info.Name} ({pinnedApp.Info.Id})" +
                                                   $"\n            {nameof(pinnedApp.Info.ExecutablePath)}={pinnedApp.Info.ExecutablePath}" +
                                                   $"\n            {nameof(app.Icon)}={iconText}",
                DesktopWindowViewModel window =>
                    $"[DesktopWindow] {window.Info.Title} (0x{window.Info.Id:x8}) ({window.Info.Bounds})" +
                    $"\n                Process={window.Info.ExecutablePath}" +
                    $"\n                {nameof(app.Icon)}={iconText}",
                _ => "Unknown App ViewModel",
            };
            Log.Debug(appText);
        }
    }

    [Conditional("DEBUG")]
    private void FillDesignTimeData()
    {
        // Design-time sample windows with full-screen bounds; this fills only the window snapshot.
        _windows =
        [
            new DesktopWindowInfo { Id = 65552, Title = "桌面", Bounds = new PixelRect(0, 0, 1920, 1080) },
            new DesktopWindowInfo { Id = 397398, Title = "希沃视频", Bounds = new PixelRect(0, 0, 1920, 1080) },
            new DesktopWindowInfo { Id = 3, Title = "希沃白板", Bounds = new PixelRect(0, 0, 1920, 1080) },
            new DesktopWindowInfo { Id = 4, Title = "WPS", Bounds = new PixelRect(0, 0, 1920, 1080) },
            new DesktopWindowInfo { Id = 5, Title = "Microsoft Edge", Bounds = new PixelRect(0, 0, 1920, 1080) },
        ];
    }
}
