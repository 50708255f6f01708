/*
 * Code-behind for a settings page where the user chooses up to three apps to pin and sees the
 * remaining installed apps in a second list. UpdateData rebuilds both lists from the
 * installed-apps manager and the pinned-app config provider whenever the page loads or the
 * installed apps change, loading missing icons as it goes. The add, remove and restore handlers
 * move items between the two collections. Any change to PinnedApps outside UpdateData is written
 * back to the config provider through the CollectionChanged handler.
 */
using System;
using System.Collections.Immutable;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Threading;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Apps;
using JalviRa.Apis.Services.Apps.InstalledApps;
using JalviRa.Apis.Services.Apps.PinnedApps.Configs;
using JalviRa.Framework.Mvvm;
using JalviRa.Localizations;
using JalviRa.UI.SideBars.Views.Dialogs;
using JalviRa.UI.Utils;
using JalviRa.Utils.Apps;
using JalviRa.Utils.ComponentModel;

namespace JalviRa.UI.Settings.Abroad.Pages;

/// <summary>
/// 应用页
/// </summary>
public partial class AllAppsPage : UserControl
{
    /// <summary>
    /// Resolved in OnLoaded; stays null if the page's top level is not an AbroadSettingWindow, in
    /// which case the restore button does nothing.
    /// </summary>
    private AbroadSettingWindow? _abroadSettingWindow;

    /// <summary>
    /// 所有的固定应用
    /// </summary>
    public ObservableCollection<PinnedAppInfo> PinnedApps { get; } = new();

    /// <summary>
    /// 其他应用
    /// </summary>
    public ObservableCollection<MoreAppInfo> OtherApps { get; } = new();

    /// <summary>
    /// 信号量，保证更新依次执行
    /// </summary>
    private readonly SemaphoreSlim _updateSemaphore = new(1, 1);

    /// <summary>
    /// 应用页
    /// </summary>
    public AllAppsPage()
    {
        InitializeComponent();
        // 数据
        PinnedAppsListBox.ItemsSource = PinnedApps;
        // Both lists bind straight to the observable collections, so every later add, remove or
        // clear shows up in the UI without any further refresh call.
        AllAppsListBox.ItemsSource = OtherApps;

        // 监听已预装的应用变化
        InstalledAppsManager.Instance.InstalledAppsChanged += (_, _) => UpdateData();
    }

    /// <summary>
    /// Runs each time the page is loaded, so the lists are rebuilt from the current config on every
    /// visit, not only on first construction.
    /// </summary>
    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);

        _abroadSettingWindow = TopLevel.GetTopLevel(this) as AbroadSettingWindow;

        UpdateData();
    }

    /// <summary>
    /// 已注册的图标，需要到初始化完成（Application.Current is not null）才能进行查询
    /// </summary>
    private IImage? FindImage(string key)
    {
        // Returns null when there is no Application yet, when the key is missing, or when the
        // resource found is not an IImage.
        if (Application.Current?.TryGetResource(key, null, out var obj) is true)
        {
            if (obj is IImage img)
            {
                return img;
            }
        }

        return null;
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    private async void UpdateData()
    {
        // UpdateData is async void and can be started by both OnLoaded and the installed-apps
        // event, so the semaphore makes overlapping calls run one after another rather than
        // interleaving edits to the collections.
        try
        {
            await _updateSemaphore.WaitAsync();

            // 更新期间暂停数据变更事件
            PinnedApps.CollectionChanged -= PinnedAppsOnCollectionChanged;

            // 已固定的应用
            var installedApps = InstalledAppsManager.Instance.InstalledApps;
            // Loading from the provider happens while the write-back handler is detached, so
            // filling PinnedApps here does not immediately save the same list back.
            var pinnedApps = await Container.Current.EnsureGet<IPinnedAppConfigProvider>()
                .GetPinnedAppsConfigAsync();
            // 设置已固定的应用
            PinnedApps.UpdateIfChanged(pinnedApps.Select(ToPinnedAppInfo), x => x.Id);
            foreach (var pinnedApp in PinnedApps)
            {
                if (pinnedApp.Image==null)
                {
                    // Icons are only created for entries that have none yet, so entries kept
                    // across refreshes keep their existing images instead of being regenerated.
                    var installedApp = pinnedApps.FirstOrDefault(p => p.Id == pinnedApp.Id);
                    if (installedApp != null)
                    {
                        pinnedApp.Image = await installedApp.CreateIconImage(UIConstValues.GetUIScaledAppIconSize(24));
                    }
                }
            }

            // 更新其他应用
            var otherApps = installedApps.Except(pinnedApps).Select(ToMoreAppInfo);
            // The other list is every installed app not among the pinned ones; for example,
            // installed A, B, C, D with A and C pinned leaves B and D.
            OtherApps.UpdateIfChanged(otherApps, x => x.Id);
            // 设置应用图标
            foreach (var moreAppInfo in OtherApps)
            {
                if (moreAppInfo.Image==null)
                {
                    var installedApp = installedApps.FirstOrDefault(i => i.Id == moreAppInfo.Id);
                    if (installedApp != null)
                    {
                        moreAppInfo.Image = await installedApp.CreateIconImage(UIConstValues.GetUIScaledAppIconSize(24));
                    }
                }
            }

            // Reattached only after both lists are filled, so from here on user edits to
            // PinnedApps save the pinned IDs in their current order.
            PinnedApps.CollectionChanged += PinnedAppsOnCollectionChanged;
        }
        catch (Exception e)
        {
            Log.Error("[AllAppsPage] UpdateData Error", e);
        }
        finally
        {
            _updateSemaphore.Release();
        }
    }

    /// <summary>
    /// 固定应用变化
    /// </summary>
    private void PinnedAppsOnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // 更新侧边栏上的快捷方式
        Container.Current.EnsureGet<IPinnedAppConfigProvider>()
            .UpdatePinnedAppsConfig([.. PinnedApps.Select(p => p.Id)]);
    }

    /// <summary>
    /// 取消固定
    /// </summary>
    private void RemoveButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // The button's DataContext is the list item it belongs to, which is how the clicked app's
        // Id is found.
        if (sender is Control { DataContext: GeneralAppInfo generalAppInfo })
        {
            var moveApp = PinnedApps.FirstOrDefault(a => a.Id == generalAppInfo.Id);
            if (moveApp != null)
            {
                // Removing from PinnedApps raises CollectionChanged, which saves the shortened
                // pinned list.
                PinnedApps.Remove(moveApp);
                // 添加到其他应用
                var list = OtherApps.ToList();
                list.Add(new MoreAppInfo
                {
                    Id = moveApp.Id,
                    Name = moveApp.Name,
                    Image = moveApp.Image,
                });
                // OtherApps is rebuilt in Name order, so the unpinned app takes its alphabetical
                // place; for example, unpinning C with others B, D gives B, C, D.
                OtherApps.Clear();
                OtherApps.AddRange(list.OrderBy(o => o.Name));
            }
        }
    }

    /// <summary>
    /// 添加固定
    /// </summary>
    private void AddButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // Caps the pinned list at three; a fourth add shows a toast and leaves both lists
        // unchanged.
        if (PinnedApps.Count == 3)
        {
            new ToastWindow(Lang.Current.Toast.PinnedThreeAppsMost).Show();
            return;
        }

        if (sender is Control { DataContext: GeneralAppInfo generalAppInfo })
        {
            var moveApp = OtherApps.FirstOrDefault(a => a.Id == generalAppInfo.Id);
            if (moveApp != null)
            {
                OtherApps.Remove(moveApp);
                // Added at the end, so the saved pinned order follows the order in which the user
                // pinned apps.
                PinnedApps.Add(new PinnedAppInfo
                {
                    Id = moveApp.Id,
                    Name = moveApp.Name,
                    Image = moveApp.Image,
                });
            }
        }
    }

    /// <summary>
    /// 恢复默认设置
    /// </summary>
    private void RestoreButton_OnClick(object? sender, RoutedEventArgs e)
    {
        if (_abroadSettingWindow is not null)
        {
            // Subscribed before the dialog is shown so the answer is caught; the handler detaches
            // itself on its first call.
            _abroadSettingWindow.Confirmed += AbroadSettingWindowOnConfirmed;
            _abroadSettingWindow.ShowConfirm(Lang.Current.Confirm.Tool.SureToRestore, Lang.Current.Confirm.Restore);
        }
    }

    /// <summary>
    /// 用户确认是否清理
    /// </summary>
    private void AbroadSettingWindowOnConfirmed(object? sender, bool isConfirmed)
    {
        // Detaching first means a later restore click starts with a fresh subscription rather than
        // running this handler again for old confirmations.
        _abroadSettingWindow!.Confirmed -= AbroadSettingWindowOnConfirmed;
        if (!isConfirmed)
        {
            return;
        }
        
        // 清理已固定的应用并且置于最后
        if (PinnedApps.Any())
        {
            // 清理已固定的应用
            var allPinnedApps = PinnedApps.ToList();
            // Clearing raises CollectionChanged, so the saved pinned list becomes empty.
            PinnedApps.Clear();
                
            // 置于最后
            var lastAllApps = OtherApps.ToList();
            foreach (var app in allPinnedApps)
            {
                lastAllApps.Add(new MoreAppInfo
                {
                    Id = app.Id,
                    Name = app.Name,
                    Image = app.Image,
                });
            }
                
            OtherApps.Clear();
            // For example, pinned C, A and others B, D end as others A, B, C, D with nothing
            // pinned.
            OtherApps.AddRange(lastAllApps.OrderBy(o => o.Name));
        }
        
        // Shown whenever the user confirms, even if nothing was pinned.
        new ToastWindow(Lang.Current.Toast.RestoreDefaultSuccess).Show();
    }

    /// <summary>
    /// 转换为固定应用
    /// </summary>
    private static PinnedAppInfo ToPinnedAppInfo(InstalledAppInfo installedApp) => new()
    {
        Id = installedApp.Id,
        Name = installedApp.Name,
    };

    /// <summary>
    /// 转换为其他应用
    /// </summary>
    private static MoreAppInfo ToMoreAppInfo(InstalledAppInfo installedApp) => new()
    {
        Id = installedApp.Id,
        Name = installedApp.Name,
    };
}
