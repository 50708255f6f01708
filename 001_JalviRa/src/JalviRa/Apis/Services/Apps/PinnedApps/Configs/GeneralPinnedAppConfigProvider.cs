/*
 * Keeps the sidebar's pinned app list in step with a remote side reached through Esb.UdiClient and
 * UdiRegister. Local install changes arrive in OnInstalledAppsChanged, which caches the installed
 * list, publishes it and reports each install or uninstall by app id. Pin and unpin requests go
 * out only as notifications. The pinned list itself comes back as a list of ids, either pushed to
 * UpdatePinnedApps or fetched by GetAndUpdatePinnedApps. It is then resolved against installed
 * apps, given icons and paths, filtered, cached in _pinnedApps and raised through
 * PinnedAppsUpdated, while requests from the other side for the app list, an icon or a launch are
 * answered from the _installedApps cache.
 */
using System;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Avalonia.Media.Imaging;
using Avalonia.Threading;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Apps.InstalledApps;
using JalviRa.Localizations;
using JalviRa.UI.SideBars.ViewModels;
using JalviRa.UI.SideBars.Views.Dialogs;
using JalviRa.UI.Utils;
using JalviRa.Utils;
using JalviRa.Utils.Apps;
using JalviRa.Utils.IO;
using MQTTnet;
using static JalviRa.Apis.Esb;

namespace JalviRa.Apis.Services.Apps.PinnedApps.Configs;

/// <summary>
/// 通用的固定列表配置源。
/// <para>现在使用后端（可能是 unihost ui）的固定列表服务来实现的。</para>
/// </summary>
public class GeneralPinnedAppConfigProvider : IPinnedAppConfigProvider
{
    /// <summary>
    /// Registers the four sources of work: local install changes, pushes on the fixed-list topic,
    /// incoming requests and successful subscriptions. No list is fetched here; the first fetch
    /// happens on the first install scan with an empty cache or on a subscription.
    /// </summary>
    public GeneralPinnedAppConfigProvider()
    {
        InstalledAppsManager.Instance.InstalledAppsChanged += OnInstalledAppsChanged;
        Esb.UdiClient.AddHandler("/v1/touchmenu/app/fixed", UpdatePinnedApps);
        UdiRegister.RequestReceived += OnRequestReceived;
        UdiRegister.SubscribeSucceed += OnSubscribeSucceed;
    }

    /// <summary>
    /// 当任何一个固定的应用列表信息更新时。
    /// </summary>
    public event EventHandler<PinnedAppsEventArgs>? PinnedAppsUpdated;

    /// <summary>
    /// Raised with a single app id when an installed app disappears, or when the user confirms
    /// removal of an app that cannot be launched.
    /// </summary>
    public event EventHandler<RemovePinnedAppEventArgs>? PinnedAppsRemoved;

    /// <summary>
    /// Only sends a Pinned change notification with the id; _pinnedApps is not changed here, so the
    /// local list changes when the fixed list is next received.
    /// </summary>
    public void PinApp(string appId)
    {
        UdiRegister.Notify(
            "v1/residentsidebar/app/changed",
            JsonSerializer.Serialize(
                new AppChangedInfo() { Id = appId, ChangeType = AppChangeType.Pinned },
                AppChangedInfoJsonContext.Default.AppChangedInfo));
    }

    /// <summary>
    /// Unlike PinApp, this updates the local cache and raises PinnedAppsUpdated at once without
    /// waiting for a remote list; the app goes to the end and no check is made for an id already in
    /// the list.
    /// </summary>
    private void PinAndUpdate(InstalledAppInfo appInfo)
    {
        _pinnedApps = [.. _pinnedApps, appInfo];
        PinApp(appInfo.Id);
        PinnedAppsUpdated?.Invoke(this, new PinnedAppsEventArgs(_pinnedApps));
    }

    /// <summary>
    /// Mirror of PinApp with Unpinned; the app stays in _pinnedApps until a later list update
    /// leaves it out.
    /// </summary>
    public void UnpinApp(string appId)
    {
        UdiRegister.Notify(
            "v1/residentsidebar/app/changed",
            JsonSerializer.Serialize(
                new AppChangedInfo() { Id = appId, ChangeType = AppChangeType.Unpinned },
                AppChangedInfoJsonContext.Default.AppChangedInfo));
    }

    /// <summary>
    /// Returns the current cache without any remote call, so before the first fixed list is
    /// processed the result is empty.
    /// </summary>
    public Task<ImmutableArray<InstalledAppInfo>> GetPinnedAppsConfigAsync()
    {
        return Task.FromResult(_pinnedApps);
    }

    public void UpdatePinnedAppsConfig(ImmutableArray<string> pinnedAppIds)
    {
        // 这里的 pinnedAppIds 不处理
        throw new NotSupportedException();
    }

    /// <summary>
    /// 本地安装的应用列表缓存。
    /// </summary>
    private ImmutableArray<InstalledAppInfo> _installedApps = ImmutableArray<InstalledAppInfo>.Empty;

    /// <summary>
    /// 固定显示的应用列表缓存。
    /// </summary>
    private ImmutableArray<InstalledAppInfo> _pinnedApps = ImmutableArray<InstalledAppInfo>.Empty;

    /// <summary>
    /// Guards HandleGaoJiao so its default pinning check runs once per instance, after the first
    /// list update that sees a non-empty install list.
    /// </summary>
    private bool _isFirstUpdateFixApps = true;

    /// <summary>
    /// 处理安装应用列表发生变更事件
    /// </summary>
    private void OnInstalledAppsChanged(object? sender, EventArgs args)
    {
        // Read once, so the diff below and the cache assignment in finally use the same snapshot.
        var installedAppInfos = InstalledAppsManager.Instance.InstalledApps;
        try
        {
            // An empty cache means no earlier scan with results, so the whole list is published
            // and the pinned list fetched instead of diffing; this also happens again if an
            // earlier scan found zero apps. GetAndUpdatePinnedApps is not awaited and logs its own
            // failures.
            if (!_installedApps.Any())
            {
                // 当安装的应用程序为空时，这是第一次扫描，这是缓存 installedapps
                UdiRegister.Notify(
                    "v1/residentsidebar/apps",
                    JsonSerializer.Serialize(installedAppInfos, InstalledAppInfoJsonContext.Default.ImmutableArrayInstalledAppInfo));
                GetAndUpdatePinnedApps();
            }
            else
            {
                // 旧值减去新值，找出已卸载的应用
                var uninstallApps = _installedApps.Where(app => installedAppInfos.All(x => x.Id != app.Id)).ToArray();
                // 新值减去旧值，找出已安装的应用
                var installApps = installedAppInfos.Where(app => _installedApps.All(x => x.Id != app.Id)).ToArray();
                // 更新缓存
                _installedApps = installedAppInfos;
                // The diff is by Id only: with old [a, b] and new [b, c], c is sent as Install and
                // a as Uninstall; an app whose other fields changed but kept its id is reported as
                // neither.
                foreach (var installApp in installApps)
                {
                    // 通知安卓端安装了应用
                    // 安卓端会询问是否需要在底栏中显示
                    UdiRegister.Notify(
                        "v1/residentsidebar/app/changed",
                        JsonSerializer.Serialize(
                            new AppChangedInfo() { Id = installApp.Id, ChangeType = AppChangeType.Install },
                            AppChangedInfoJsonContext.Default.AppChangedInfo));
                }

                foreach (var uninstallApp in uninstallApps)
                {
                    // 通知安卓端已经卸载
                    UdiRegister.Notify(
                        "v1/residentsidebar/app/changed",
                        JsonSerializer.Serialize(
                            new AppChangedInfo() { Id = uninstallApp.Id, ChangeType = AppChangeType.Uninstall },
                            AppChangedInfoJsonContext.Default.AppChangedInfo));
                    // Raised for every uninstalled app whether or not it was pinned; _pinnedApps
                    // itself is not edited here.
                    PinnedAppsRemoved?.Invoke(this, new RemovePinnedAppEventArgs(uninstallApp.Id));
                }
            }
        }
        catch (Exception e)
        {
            Log.Error("[InstalledApp] OnInstalledAppsChanged failed", e);
        }
        finally
        {
            // Runs even after an exception, and in the first-scan branch this is the only place
            // the cache is set, so the next change is diffed against this list.
            _installedApps = installedAppInfos;
        }
    }

    /// <summary>
    /// This is both the push handler for the fixed-list topic and the tail of
    /// GetAndUpdatePinnedApps. Because it is async void, it catches and logs exceptions from
    /// deserialization or icon fetching itself; the caller's try block would not see them.
    /// </summary>
    private async void UpdatePinnedApps(string? content)
    {
        // Ids are resolved against InstalledAppsManager's current list, not the _installedApps
        // cache.
        var installedAppInfos = InstalledAppsManager.Instance.InstalledApps;
        try
        {
            if (!content.IsNullOrEmpty())
            {
                // The payload holds ids only: each is matched to an installed app, ids with no
                // match are dropped and the remote order is kept. Example: ids [a, x, b] with a
                // and b installed gives [a, b]; a null deserialization result gives an empty
                // array.
                _pinnedApps = JsonSerializer.Deserialize(content, PinnedAppsJsonContext.Default.PinAppObject)
                                    ?.Apps
                                    .Select(appId => installedAppInfos.FirstOrDefault(app => app.Id == appId))
                                    .Where(app => app != null)
                                    .Cast<InstalledAppInfo>()
                                    .ToImmutableArray()
                              ?? ImmutableArray<InstalledAppInfo>.Empty;
                // Fills paths and icons on the resolved entries in place before filtering, so the
                // filter and the listeners see the completed objects.
                await CompletePinnedAppsInfo(_pinnedApps);
                _pinnedApps = FilterUninstalledApps(_pinnedApps);
                PinnedAppsUpdated?.Invoke(this, new PinnedAppsEventArgs(_pinnedApps));
            }
            else
            {
                // An empty payload clears the cache but raises no PinnedAppsUpdated.
                _pinnedApps = ImmutableArray<InstalledAppInfo>.Empty;
            }

            // Called on every update, including the empty case; it acts only once, as governed by
            // _isFirstUpdateFixApps.
            await HandleGaoJiao(_pinnedApps);
        }
        catch (Exception e)
        {
            Log.Error("[PinnedApp] UpdatePinnedApps failed.", e);
        }
    }

    /// <summary>
    /// Each successful subscription republishes the cached install list, which may still be empty,
    /// and refetches the pinned list without awaiting it.
    /// </summary>
    private void OnSubscribeSucceed(object? sender, EventArgs e)
    {
        UdiRegister.Notify(
            "v1/residentsidebar/apps",
            JsonSerializer.Serialize(_installedApps, InstalledAppInfoJsonContext.Default.ImmutableArrayInstalledAppInfo));
        GetAndUpdatePinnedApps();
    }

    /// <summary>
    /// 从远端获取固定的应用列表并更新
    /// </summary>
    private async Task GetAndUpdatePinnedApps()
    {
        try
        {
            // Only a non-empty reply is applied; an empty or failing fetch leaves _pinnedApps as
            // it was. UpdatePinnedApps is async void, so this method can finish before the pinned
            // list has been processed.
            var result = await Esb.UdiClient.GetStringAsync("/v1/touchmenu/app/fixed");
            if (!string.IsNullOrEmpty(result))
            {
                UpdatePinnedApps(result);
            }
        }
        catch (Exception e)
        {
            Log.Error("[PinnedApp] GetAndUpdatePinnedApps Failed.", e);
        }
    }

    /// <summary>
    /// 补充固定的应用的数据（向安卓端要）
    /// </summary>
    /// <param name="pinnedApps"></param>
    private async Task CompletePinnedAppsInfo(ImmutableArray<InstalledAppInfo> pinnedApps)
    {
        // Entries are handled one at a time, so icon requests for non-PC apps are sent one after
        // another.
        foreach (var pinnedApp in pinnedApps)
        {
            // 如果是桌面应用，优先复用已安装的桌面应用的信息
            if (pinnedApp.RunningPlatform == RunningPlatform.Pc)
            {
                // Looked up in the _installedApps cache; when the app is missing there, IconPath
                // becomes null and both paths empty, and FilterUninstalledApps then drops the
                // entry.
                var installedApp = _installedApps.FirstOrDefault(app => app.Id == pinnedApp.Id);
                pinnedApp.IconPath = installedApp?.IconPath;
                pinnedApp.ExecutablePath = installedApp?.ExecutablePath ?? string.Empty;
                pinnedApp.Arguments = installedApp?.Arguments ?? string.Empty;
            }
            else
            {
                await UpdateAndroidAppIcon(pinnedApp);
            }
        }
    }

    private async Task UpdateAndroidAppIcon(InstalledAppInfo pinnedApp)
    {
        // Posts the app id and expects JSON carrying a base64 icon; a null reply leaves IconPath
        // unchanged. A deserialization error here is not caught locally and ends in
        // UpdatePinnedApps' catch, which skips the rest of that update.
        var result = await Esb.UdiClient.PostStringAsync(
            "/v1/touchmenu/app/icon",
            JsonSerializer.Serialize(new AppIdObject() { AppId = pinnedApp.Id },
                PinnedAppsJsonContext.Default.AppIdObject));
        // 生成应用图标
        if (result == null)
        {
            return;
        }
        var response = JsonSerializer.Deserialize(result, PinnedAppsJsonContext.Default.GetIconResponse);

        if (!string.IsNullOrEmpty(response?.Icon))
        {
            try
            {
                // ToBase64WithoutHead strips a prefix before decoding; the bytes are loaded as a
                // Bitmap and saved under a new random name in the temp folder, so each update
                // writes a new file. A decode or save error is only logged and IconPath keeps its
                // old value.
                var buffer = Convert.FromBase64String(response.Icon.ToBase64WithoutHead());
                using var stream = new MemoryStream(buffer, 0, buffer.Length);
                using var bitmap = new Bitmap(stream);
                var iconPath = System.IO.Path.Combine(Esb.Path.TempFolder, $"{Guid.NewGuid():N}.png");
                bitmap.Save(iconPath);
                pinnedApp.IconPath = iconPath;
            }
            catch (Exception e)
            {
                Log.Error("[PinnedApp] Save Base64 to File Failed.", e);
            }
        }
    }

    /// <summary>
    /// 根据应用列表过滤掉未安装的应用，且通知安卓端移除固定
    /// </summary>
    /// <param name="pinnedApps"></param>
    private ImmutableArray<InstalledAppInfo> FilterUninstalledApps(ImmutableArray<InstalledAppInfo> pinnedApps)
    {
        // The loop runs over the array passed in; reassigning pinnedApps inside changes only the
        // value returned, since ImmutableArray contents never change. Only PC apps are checked, so
        // entries for other platforms always pass.
        foreach (var pinnedApp in pinnedApps)
        {
            if (pinnedApp.RunningPlatform == RunningPlatform.Pc &&
                _installedApps.All(installedApp => installedApp.Id != pinnedApp.Id))
            {
                Log.Warn($"[PinnedApp] 过滤掉未安装的应用，AppId: {pinnedApp.Id}, 并通知安卓端移除固定");
                pinnedApps = pinnedApps.Remove(pinnedApp);
                // Each dropped PC app is also reported as Unpinned so the remote list loses it
                // too.
                UdiRegister.Notify(
                    "v1/residentsidebar/app/changed",
                    JsonSerializer.Serialize(
                        new AppChangedInfo() { Id = pinnedApp.Id, ChangeType = AppChangeType.Unpinned },
                        AppChangedInfoJsonContext.Default.AppChangedInfo));
            }
        }
        return pinnedApps;
    }

    /// <summary>
    /// 处理后端的请求
    /// </summary>
    private void OnRequestReceived(object? sender, MqttApplicationMessageReceivedEventArgs e)
    {
        // Work runs on the thread pool so the MQTT receive handler returns at once; topics are
        // matched with Contains in this order, and the outer catch covers anything the branches do
        // not.
        _ = Task.Run(async () =>
        {
            try
            {
                if (e.ApplicationMessage.Topic.Contains("v1/residentsidebar/apps"))
                {
                    var screenType = e.ApplicationMessage.UserProperties.FirstOrDefault(
                            p => p.Name.Equals("ScreenType", StringComparison.InvariantCultureIgnoreCase))
                        ?.Value;
                    Log.Info($"收到请求应用列表的请求，ScreenType {screenType}");

                    // A ScreenType property equal to slave, exact case, gets an empty reply; any
                    // other value, or none, gets the cached install list.
                    if (screenType == "slave")
                    {
                        UdiRegister.Response(e, string.Empty);
                    }
                    else
                    {
                        var result = JsonSerializer.Serialize(
                            _installedApps, InstalledAppInfoJsonContext.Default.ImmutableArrayInstalledAppInfo);
                        UdiRegister.Response(e, result);
                    }
                }
                else if (e.ApplicationMessage.Topic.Contains("v1/residentsidebar/app/icon"))
                {
                    var payload = e.ApplicationMessage.ConvertPayloadToString();
                    if (string.IsNullOrEmpty(payload))
                    {
                        Log.Warn("[PinnedApp] v1/residentsidebar/app/icon 请求缺少参数");
                        return;
                    }
                    try
                    {
                        var data = JsonSerializer.Deserialize(payload, PinnedAppsJsonContext.Default.AppIdObject);
                        if (data != null)
                        {
                            var appInfo = _installedApps.FirstOrDefault(x => x.Id == data.AppId);
                            if (appInfo != null)
                            {
                                // The icon is made at size 64 from the cached app; when the app is
                                // unknown or no image comes back, only a log line is written and
                                // no response is sent.
                                var iconImage = await appInfo.CreateIconImage(64);
                                if (iconImage != null)
                                {
                                    using var ms = new MemoryStream();
                                    iconImage.Save(ms);
                                    string? base64Data = Convert.ToBase64String(ms.ToArray());
                                    UdiRegister.Response(
                                        e,
                                        JsonSerializer.Serialize(new GetIconResponse() { Icon = base64Data ?? string.Empty },
                                            PinnedAppsJsonContext.Default.GetIconResponse));
                                }
                                else
                                {
                                    Log.Info($"[PinnedApp] {data.AppId} 的应用图标生成失败");
                                }
                            }
                            else
                            {
                                Log.Info($"[PinnedApp] 没有找到 AppId 为 {data.AppId} 的应用");
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        Log.Error("[PinnedApp] OnRequestReceived Error", exc);
                    }
                }
                else if (e.ApplicationMessage.Topic.Contains("v1/residentsidebar/app/start"))
                {
                    var payload = e.ApplicationMessage.ConvertPayloadToString();
                    if (string.IsNullOrEmpty(payload))
                    {
                        Log.Warn("[PinnedApp] v1/residentsidebar/app/start 请求缺少参数");
                        return;
                    }
                    try
                    {
                        // The reply goes out before the payload is parsed or the app started, so
                        // the requester gets no result of the launch.
                        UdiRegister.Response(e, "");
                        var data = JsonSerializer.Deserialize(payload, PinnedAppsJsonContext.Default.AppIdObject);
                        if (data != null)
                        {
                            var appInfo = _installedApps.FirstOrDefault(x => x.Id == data.AppId);
                            // Starts the app only when it is in the cache and its executable file
                            // exists; the start call is not awaited.
                            if (appInfo != null && File.Exists(appInfo.ExecutablePath))
                            {
                                ShellExecutor.StartProcessWithNormalAccessRightsBackgroundAsync(
                                    appInfo.ExecutablePath, 
                                    appInfo.GetExpandedArguments());
                            }
                            else
                            {
                                // Otherwise the removal prompt is shown on the UI thread; with no
                                // main window nothing is shown and nothing removed, and only a
                                // confirmed prompt raises PinnedAppsRemoved.
                                _ = Dispatcher.UIThread.InvokeAsync(async () =>
                                {
                                    Log.Warn(
                                        $"[PinnedApp] 无法打开应用，AppId: {data.AppId}");
                                    var confirmWindow = new ConfirmWindow(
                                        Lang.Current.Confirm.App.AppCantOpenSoRemove,
                                        Lang.Current.Confirm.App.Remove);
                                    if (Esb.App?.MainWindow is not null)
                                    {
                                        await confirmWindow.ShowAsync(null);
                                        if (confirmWindow.IsConfirmed)
                                        {
                                            PinnedAppsRemoved?.Invoke(this,
                                                new RemovePinnedAppEventArgs(data.AppId));
                                        }
                                    }
                                });
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        Log.Error("[PinnedApp] OnRequestReceived Error", exc);
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error("[PinnedApp] OnRequestReceived Error", exc);
            }
        });
    }

    private async Task HandleGaoJiao(ImmutableArray<InstalledAppInfo> fixAppInfos)
    {
        // Needs both the flag and a non-empty install list; while no apps are installed the flag
        // stays set and a later update tries again.
        if (_isFirstUpdateFixApps && InstalledAppsManager.Instance.InstalledApps.Any())
        {
            _isFirstUpdateFixApps = false;
            var firstFixAppsOnThisDevice =
                AppConfigurator.Of<MainConfiguration>().FirstFixAppsOnThisDevice;

            // Defaults are pinned only when the edition's feature switch is on, this device has
            // not done it before, and the received pinned list is empty.
            if (ClientEdition.Current.FeatureSwitches.FixDefaultApps && firstFixAppsOnThisDevice &&
                !fixAppInfos.Any())
            {
                // Each id goes through PinAndUpdate with 500 ms between them; ids that are not
                // installed are only logged and skipped.
                TryFixAppById("Microsoft Edge");
                await Task.Delay(500);
                TryFixAppById("{75A366B9-DC26-467B-9ED3-4D909FCD4282}");
                await Task.Delay(500);
                TryFixAppById("File Explorer");

                // Cleared after the attempts even if no id was found, so the defaults are not
                // tried again for this device.
                AppConfigurator.Of<MainConfiguration>().FirstFixAppsOnThisDevice = false;
            }
        }
    }

    /// <summary>
    /// 尝试通过 ID 获取应用并固定
    /// </summary>
    private void TryFixAppById(string appId)
    {
        // Looks in InstalledAppsManager's current list rather than the _installedApps cache.
        var appInfo = InstalledAppsManager.Instance.InstalledApps.FirstOrDefault(a => a.Id == appId);
        if (appInfo != null)
        {
            PinAndUpdate(appInfo);
        }
        else
        {
            Log.Warn($"[高教] 没有找到 {appId} 的应用信息");
        }
    }
}
