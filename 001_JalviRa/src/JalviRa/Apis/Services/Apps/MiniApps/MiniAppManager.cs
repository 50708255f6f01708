/*
 * Keeps the list of mini apps shown to the user in step with three sources: configuration from the
 * config provider, locally installed apps and in-process channel apps. It also answers bus
 * requests about those apps. Every display path first calls FindAllAvailableMiniAppsAsync, which
 * merges the finders' results, filters them through the shared hidden-id list and caches the
 * outcome. The display path then raises MiniAppsUpdated, following the config when one has been
 * received and the locally installed apps otherwise. The screen-perception check adds or removes
 * that app's id in the hidden list, which changes what later scans return.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Avalonia.Media;
using Avalonia.Threading;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using Sytazo.Linq;
using Sytazo.X11;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Apps.MiniApps.Configs;
using JalviRa.Apis.Services.Apps.PinnedApps.Configs;
using JalviRa.Apis.Services.EasiScreenPerception;
using JalviRa.Apis.Services.SeewoAI;
using JalviRa.Localizations;
using JalviRa.UI.SideBars.ViewModels;
using JalviRa.Utils;
using JalviRa.Utils.Converters;
using MQTTnet;

namespace JalviRa.Apis.Services.Apps.MiniApps;

public partial class MiniAppManager
{
    /// <summary>
    /// Last list published by the local-installed path. It is compared by position and EqualityKey,
    /// so MiniAppsUpdated fires only when the found set or its order changes.
    /// </summary>
    private readonly List<MiniAppInfo> _localInstalledMiniAppCache = [];
    /// <summary>
    /// Null until the provider returns a config, and while it is null the display follows locally
    /// installed apps. Both the polling loop and HandleMiniAppsChanged write it.
    /// </summary>
    private ImmutableArray<UdiMiniAppInfo>? _configs;
    private readonly MiniAppsUpdateManager _updateManager = new();
    /// <summary>
    /// Finders run in this order on each scan, and Distinct keeps the first item the id comparer
    /// treats as equal. So a local executable app is kept over a later in-process app that the
    /// comparer matches to it.
    /// </summary>
    private readonly ImmutableArray<IMiniAppFinder> _finders =
    [
        new LocalExecutableMiniAppsFinder(),
        new InProcessMiniAppFinder()
    ];

    /// <summary>
    /// Only HandleMiniAppsChanged takes this semaphore; the other display paths run without it.
    /// </summary>
    private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
    /// <summary>
    /// Cached result of the last scan; null until the first FindAllAvailableMiniAppsAsync run
    /// finishes.
    /// </summary>
    private ImmutableArray<MiniAppInfo>? _allMiniAppInfos;

    /// <summary>
    /// Gives an empty array instead of null before the first scan completes.
    /// </summary>
    public ImmutableArray<MiniAppInfo> AllMiniAppInfos => _allMiniAppInfos ?? ImmutableArray<MiniAppInfo>.Empty;

    /// <summary>
    /// Each scan sets ExcludeWindowFromScreenshot on apps whose id is in this list.
    /// </summary>
    private static readonly ImmutableArray<string> ExcludeWindowFromScreenshotDuringStarting = new List<string>
    {
        // 教鞭启动时会遮挡电教软件，临时解决方法：在小工具启动的过程中不会被截图到。
        "com.sytazo.velsatec.desktop_magnifier",
        // 教鞭小工具启动时会遮挡电教软件
        "com.sytazo.velsatec.easiscreenperceptionminiapp",
    }.ToImmutableArray();

    /// <summary>
    /// Ids dropped from every scan result. The screen perception app starts hidden and stays out of
    /// results until UpdateIsVisible(true) removes its id. This list is shared between
    /// UpdateIsVisible and the scan pipeline.
    /// </summary>
    private readonly List<string> _hideMiniAppIds = ["com.sytazo.velsatec.easiscreenperceptionminiapp"];

    /// <summary>
    /// Events are subscribed before polling starts so config updates and bus requests that arrive
    /// during start-up are handled.
    /// </summary>
    public MiniAppManager()
    {
        var platformUiService = Container.Current.EnsureGet<ISeewoAIService>();
        platformUiService.ActivationSourceStatusChanged += OnActivationSourceStatusChanged;
        platformUiService.ServiceConnected += OnServiceConnected;
        var miniAppConfigProvider = Container.Current.EnsureGet<IMiniAppConfigProvider>();
        miniAppConfigProvider.MiniAppConfigUpdated += HandleMiniAppsChanged;

        Esb.UdiRegister.RequestReceived += OnRequestReceived;
        Esb.UdiRegister.SubscribeSucceed += OnSubscribeSucceed;

        // ContinueWith starts the folder monitor once the polling loop finishes, whichever way it
        // ends, so folder changes are not watched before then.
        UpdateDisplayMiniAppsAsync().ContinueWith(_ =>
        {
            new LocalExecutableMiniAppsMonitor().Start(OnFileChanged);
        });

        // Not awaited, so the constructor returns before the computing-device check completes.
        UpdateScreenPerceptionEntryStatusAsync();
        Task.Run(async () =>
        {
            // Refreshes the display again once hardware recognition completes, because
            // UpdateDisplayMiniAppsByConfigsAsync branches on the device generation.
            await HardwareRecognizer.DeviceRecognizedTask;
            UpdateDisplayMiniAppsAsync();
        });
    }

    /// <summary>
    /// This is an async void event handler, so the outer catch keeps failures from escaping to
    /// whatever raised the event.
    /// </summary>
    private async void HandleMiniAppsChanged(object? sender, MiniAppConfigUpdatedEventArgs e)
    {
        try
        {
            // Stored before waiting on the semaphore, so other display paths pick up the newest
            // config even while an earlier update still holds the lock.
            _configs = e.MiniAppInfos;
            Log.Info("[MiniApp] 更新小工具配置");

            // This serialises config-change handling so that two updates do not sync and redraw at
            // the same time. If an exception is thrown after the wait, Release still runs.
            await _semaphore.WaitAsync();
            try
            {
                // When NeedSync is set, a filtered copy of the config is posted to the touch menu
                // endpoint before the redraw.
                if (e.NeedSync)
                {
                    SyncMiniAppsConfig(e.MiniAppInfos.AsSpan().ToArray().ToImmutableArray());
                }
                await UpdateDisplayMiniAppsByConfigsAsync(e.MiniAppInfos);
            }
            finally
            {
                _semaphore.Release();
            }
        }
        catch (Exception ex)
        {
            Log.Error("[MiniApp] HandleMiniAppsChanged failed", ex);
        }
    }
    public event EventHandler<MiniAppsEventArgs>? MiniAppsUpdated;
    public event EventHandler? InstalledMiniAppsChanged;

    /// <summary>
    /// Public entry used after folder changes and visibility changes; it picks the config path or
    /// the local-installed path.
    /// </summary>
    public void UpdateDisplayMiniApps()
    {
        // 如果检测到小工具文件夹有变更，则优先使用小工具配置工具获取的小工具配置。如果一开始没有获取到小工具配置工具提供的信息，
        // 则根据本地安装的小工具显示。如果获取到相应的小工具配置工具提供的信息了，则会根据小工具配置工具提供的信息显示小工具，
        // 此时检查到小工具文件夹变更则不会再根据本地安装小工具显示了。
        var currentConfig = _configs;
        // Null means the provider has not yet returned any config.
        if (currentConfig == null)
        {
            Log.Info("[MiniApp] 检测到小工具文件夹变更，此时未获取到配置工具，根据本地安装小工具更新显示。");
            UpdateDisplayMiniAppsByLocalInstalled();

            return;
        }

        Log.Info("[MiniApp] 检测到小工具文件夹变更，根据小工具配置工具更新显示。");
        UpdateDisplayMiniAppsByConfigsAsync(_configs.Value);
    }

    /// <summary>
    /// Callback for the local folder monitor. It refreshes the display. On Generation8 boards it
    /// also re-publishes the tool id list and resyncs the config on a worker thread. Last, it
    /// raises InstalledMiniAppsChanged.
    /// </summary>
    private void OnFileChanged()
    {
        UpdateDisplayMiniApps();

        if (IWBInfoHelper.GetIWBGeneration() == IwbGeneration.Generation8)
        {
            Task.Run(async () =>
            {
                // The payload lists the installed app ids first and then the channel tool ids.
                Esb.UdiRegister.Notify("v1/residentsidebar/tools", JsonSerializer.Serialize(await GetGen8SupportedMiniApps(), MiniAppJsonContext.Default.ImmutableArrayUdiMiniAppId));
                SyncCurrentMiniAppsConfig();
            });
        }
        InstalledMiniAppsChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Polls the provider until it returns a config, showing the local-installed list on every
    /// empty round. For example, if the config first arrives on the third call, the local path runs
    /// twice with about 4 s of delay, then the config path runs once.
    /// </summary>
    private async Task UpdateDisplayMiniAppsAsync()
    {
        var miniAppConfigProvider = Container.Current.EnsureGet<IMiniAppConfigProvider>();
        while (true)
        {
            _configs = await miniAppConfigProvider.GetMiniAppsConfigAsync();
            if (_configs != null) break;
            await UpdateDisplayMiniAppsByLocalInstalled();
            // 100ms 太快了，小工具配置工具可能还未接收到小工具对应的 UDI 消息，此时读取的小工具配置为空。
            await Task.Delay(2000);
        }
        Log.Info("[MiniApp] 获取到小工具配置，根据小工具配置工具更新显示。");
        await UpdateDisplayMiniAppsByConfigsAsync(_configs.Value);
    }

    /// <summary>
    /// Builds the display list in config order. An entry whose platform is None is skipped. A found
    /// app with the same id is used. Failing that, an InProcess entry becomes a channel app, but
    /// only when its id is a channel tool. Anything else is logged as not installed. Apps found but
    /// absent from the config are then handled per device generation.
    /// </summary>
    private async Task UpdateDisplayMiniAppsByConfigsAsync(ImmutableArray<UdiMiniAppInfo> configs)
    {
        var installedMiniApps = await FindAllAvailableMiniAppsAsync();
        Log.Info($"[MiniApp] Found mini apps: {string.Join(',', installedMiniApps.Select(la => la.Name))}");

        var arr = new List<MiniAppInfo>();
        foreach (var config in configs)
        {
            if (config.Platform == MiniAppPlatform.None) continue;
            var foundMiniApp = installedMiniApps.FirstOrDefault(x => x.Id == config.AppId);
            if (foundMiniApp != null)
            {
                arr.Add(foundMiniApp);
            }
            else if (config.RunType == MiniAppRunType.InProcess)
            {
                if (GetAllChannelMiniAppInfo(config.AppId) is { } inProcessMiniAppInfo)
                {
                    arr.Add(inProcessMiniAppInfo);
                }
            }
            else
            {
                Log.Info($"[MiniApp] [{config.AppId}] 小工具尚未安装");
            }
        }

        // On Generation7 devices, apps outside the Gen7 supported list are appended after the
        // config entries on every pass, and nothing is persisted.
        if (HardwareRecognizer.IsGeneration7Device)
        {
            var unknownTools = installedMiniApps.Where(x => !MiniAppIds.Gen7SupportedConfigTools.Contains(x.Id)).ToList();
            unknownTools.ForEach(u => Log.Trace($"Find unknown mini app: {u.Name} {u.Id}"));
            MiniAppsUpdated?.Invoke(this, new MiniAppsEventArgs([..arr,..unknownTools]));
        }
        else
        {
            // On other devices, an app counts as new only if it is neither supported nor already
            // recorded in KnownNewTools, so each new id is handled on one pass only.
            var configuration = Esb.AppConfigurator.Of<MiniAppsConfiguration>();
            var knownNewTools = configuration.KnownNewTools.ToList();
            var unknownTools = installedMiniApps.Where(x => !MiniAppIds.SupportedConfigTools.Contains(x.Id) && !knownNewTools.Contains(x.Id)).ToList();
            unknownTools.ForEach(u => Log.Trace($"Find unknown mini app: {u.Name} {u.Id}"));

            // 检查到新工具，将这些工具置顶。
            if (unknownTools.Any())
            {
                // New ids are inserted into the provider's current config at the second place.
                var miniAppIds = Container.Current.EnsureGet<IMiniAppConfigProvider>().GetCurrentMiniAppsConfig();
                var addedMiniAppIds = new List<string>();
                foreach (var miniAppInfo in unknownTools)
                {
                    miniAppIds = CorrectlyAddMiniAppToSecondPlace(miniAppIds, miniAppInfo.Id);
                    addedMiniAppIds.Add(miniAppInfo.Id);
                }

                // 存在新的工具的话记得覆盖配置
                if (miniAppIds?.Any() == true)
                {
                    Container.Current.EnsureGet<IMiniAppConfigProvider>().UpdateMiniAppsConfig(miniAppIds.Value.AsSpan().ToImmutableArray());
                }

                // The ids are recorded as known even when the config write was skipped. The method
                // then returns without raising MiniAppsUpdated on this pass.
                configuration.KnownNewTools = knownNewTools.Concat(addedMiniAppIds).ToImmutableArray();
                return;
            }

            // Only config-matched entries are shown on this path; installed apps outside the
            // supported list appear only through the config.
            MiniAppsUpdated?.Invoke(this, new MiniAppsEventArgs(arr.ToImmutableArray()));
        }
    }

    /// <summary>
    /// Publishes every found app, but only when the result differs from the cache in length or in
    /// EqualityKey at some position. For example, a cache of [A,B] and a result of [B,A] differ at
    /// index 0, so the update is published.
    /// </summary>
    private async Task UpdateDisplayMiniAppsByLocalInstalled()
    {
        var installedMiniApps = await FindAllAvailableMiniAppsAsync();

        // Lengths are compared first so the index loop below stays within both lists.
        var isMiniAppUpdated = _localInstalledMiniAppCache.Count != installedMiniApps.Length;
        if (!isMiniAppUpdated)
        {
            for (var i = 0; i < _localInstalledMiniAppCache.Count; i++)
            {
                var last = _localInstalledMiniAppCache[i];
                var current = installedMiniApps[i];
                if (last.EqualityKey != current.EqualityKey)
                {
                    isMiniAppUpdated = true;
                    break;
                }
            }
        }

        if (isMiniAppUpdated)
        {
            _localInstalledMiniAppCache.Clear();
            _localInstalledMiniAppCache.AddRange(installedMiniApps);
            Log.Info($"[MiniApp] Found mini apps: {string.Join(',', installedMiniApps.Select(la => la.Name))}");
            MiniAppsUpdated?.Invoke(this, new MiniAppsEventArgs(installedMiniApps.AsSpan().ToArray().ToImmutableArray()));
        }
    }

    /// <summary>
    /// Keeps only local executable apps and drops the in-process ones.
    /// </summary>
    public async Task<ImmutableArray<LocalExecutableMiniAppInfo>> GetInstalledMiniAppsAsync()
    {
        var result = await FindAllAvailableMiniAppsAsync();
        return result.OfType<LocalExecutableMiniAppInfo>().ToImmutableArray();
    }

    /// <summary>
    /// Creates an entry for each channel tool id; the null filter never removes anything here,
    /// since every id comes from the same list the builder checks.
    /// </summary>
    public ImmutableArray<MiniAppInfo> GetAllChannelMiniApps()
    {
        var returnList = new List<MiniAppInfo>();
        returnList.AddRange(MiniAppIds.AllChannelTools.Select(GetAllChannelMiniAppInfo).Where(x=>x!=null)!);
        return returnList.ToArray().ToImmutableArray();
    }

    /// <summary>
    /// Runs on the thread pool. Results are collected from the finders in order, de-duplicated,
    /// stripped of hidden and ignored ids, and sorted by Priority descending. OrderByDescending is
    /// stable, so with priorities 1, 5a, 5b the result is 5a, 5b, 1.
    /// </summary>
    public Task<ImmutableArray<MiniAppInfo>> FindAllAvailableMiniAppsAsync() => Task.Run(async () =>
    {
        List<MiniAppInfo> allMiniApps = new List<MiniAppInfo>();

        foreach (var f in _finders)
        {
            allMiniApps.AddRange(await f.Find());
        }

        var orderedMiniApps = allMiniApps.Distinct(MiniAppInfo.IdEqualityComparer.Shared)
            .Where(x => !_hideMiniAppIds.Contains(x.Id))
            .Where(x=>!MiniAppIds.IgnoreConfigTools.Contains(x.Id))
            .OrderByDescending(x => x.Priority)
            .ToImmutableArray();

        // Both steps change the MiniAppInfo objects in place, so the cached array and the returned
        // copy share the changes.
        CustomMiniAppDisplayName(orderedMiniApps);
        HandleDelayOpenMiniApp(orderedMiniApps);

        // TryUpdateMiniApp is handed every app on every scan, not just new ones.
        orderedMiniApps.ForEach(_updateManager.TryUpdateMiniApp);

        // The returned array is a fresh copy holding the same object references as the cache.
        _allMiniAppInfos = orderedMiniApps;
        return orderedMiniApps.AsSpan().ToArray().ToImmutableArray();
    });

    /// <summary>
    /// FirstOrDefault yields a default item when nothing matches, which the empty MiniAppId check
    /// below detects. An empty translation leaves the existing DisplayName unchanged.
    /// </summary>
    private void CustomMiniAppDisplayName(ImmutableArray<MiniAppInfo> miniApps)
    {
        var items = CustomMiniAppItem.Items;
        foreach (var miniApp in miniApps)
        {
            var item = items.FirstOrDefault(c => c.MiniAppId == miniApp.Id);
            if (!string.IsNullOrEmpty(item.MiniAppId))
            {
                var displayName = Lang.Get(item.LangKey);
                if (!string.IsNullOrEmpty(displayName))
                {
                    miniApp.DisplayName = displayName;
                }
            }
        }
    }

    /// <summary>
    /// Only sets the flag; nothing in this class clears it again.
    /// </summary>
    private void HandleDelayOpenMiniApp(ImmutableArray<MiniAppInfo> miniApps)
    {
        foreach (var miniApp in miniApps)
        {
            if (ExcludeWindowFromScreenshotDuringStarting.Contains(miniApp.Id))
            {
                miniApp.ExcludeWindowFromScreenshot = true;
            }
        }
    }

    /// <summary>
    /// Returns null for ids outside AllChannelTools. The Execute delegate starts a post to the
    /// touch menu start endpoint and returns a completed task at once. The catch only sees
    /// exceptions thrown synchronously while the post is being started.
    /// </summary>
    private static MiniAppInfo? GetAllChannelMiniAppInfo(string appId)
    {
        if (!MiniAppIds.AllChannelTools.Contains(appId)) return null;
        return new InProcessMiniAppInfo()
        {
            Id = appId,
            IconKey = GetIconKeyById(appId),
            Name = appId,
            DisplayName = GetDisplayNameById(appId),
            Execute = context =>
            {
                try
                {
                    _ = Esb.UdiClient.PostAsync("/v1/touchmenu/app/start", JsonSerializer.Serialize(new AppIdObject
                    {
                        AppId = appId
                    }, PinnedAppsJsonContext.Default.AppIdObject));
                }
                catch
                {
                    // ignored
                }
                return Task.CompletedTask;
            }
        };
    }

    /// <summary>
    /// Unrecognised ids fall back to the localized Unknown text, and the PC id uses a fixed string.
    /// </summary>
    private static string GetDisplayNameById(string appId)
    {
        switch (appId)
        {
            case "com.sytazo.velsatec.desktop_stopwatch":
                return Lang.Current.MiniApp.Stopwatch;
            case "com.sytazo.velsatec.answer":
                return Lang.Current.MiniApp.Answer;
            case "com.sytazo.velsatec.frost_screen":
                return Lang.Current.MiniApp.FrostScreen;
            case "com.sytazo.velsatec.metronome":
                return Lang.Current.MiniApp.Metronome;
            case "com.sytazo.velsatec.desktop_spotlight":
                return Lang.Current.MiniApp.Spotlight;
            case "com.sytazo.velsatec.widgetdayleft":
                return Lang.Current.MiniApp.WidgetDayLeft;
            case "com.sytazo.velsatec.desktop_halfscreen":
                return Lang.Current.MiniApp.HalfScreen;
            case "com.sytazo.velsatec.pc":
                return "PC";
            default:
                return Lang.Current.MiniApp.Unknown;
        }
    }

    /// <summary>
    /// These keys are passed to MiniAppInfoToIconConverter when a detailed request asks for an
    /// in-process app's icon.
    /// </summary>
    private static string GetIconKeyById(string appId)
    {
        switch (appId)
        {
            case "com.sytazo.velsatec.desktop_stopwatch":
                return "Stopwatch";
            case "com.sytazo.velsatec.answer":
                return "Answer";
            case "com.sytazo.velsatec.frost_screen":
                return "FrostScreen";
            case "com.sytazo.velsatec.metronome":
                return "Metronome";
            case "com.sytazo.velsatec.desktop_spotlight":
                return "Spotlight";
            case "com.sytazo.velsatec.widgetdayleft":
                return "WidgetDayLeft";
            case "com.sytazo.velsatec.desktop_halfscreen":
                return "HalfScreen";
            case "com.sytazo.velsatec.pc":
                return "PC";
            default:
                return "Unknown";
        }
    }

    /// <summary>
    /// Each request is handled on a worker thread. The detailed topic is tested first because its
    /// name also contains the plain tools topic, so the reverse order would send the plain list to
    /// detailed requests.
    /// </summary>
    private void OnRequestReceived(object? sender, MQTTnet.MqttApplicationMessageReceivedEventArgs e)
    {
        Task.Run(async () =>
        {
            if (e.ApplicationMessage.Topic.Contains("v1/residentsidebar/tools/detailed"))
            {
                var data = e.ApplicationMessage.ConvertPayloadToString();
                if (string.IsNullOrEmpty(data))
                {
                    Log.Warn("[MiniApp] v1/residentsidebar/tools/detailed 请求缺少参数");
                    return;
                }
                try
                {
                    // A payload that is not valid JSON throws here and is logged by the catch
                    // below.
                    var data1 = JsonSerializer.Deserialize(data, PinnedAppsJsonContext.Default.AppIdObject);
                    if (data1 != null)
                    {
                        var currentMiniApp = _allMiniAppInfos!.Value.FirstOrDefault(x => x.Id == data1.AppId);
                        if (currentMiniApp is not null)
                        {
                            string? icon = null;
                            // An in-process app's icon is its drawing image converted on the UI
                            // thread. A local app on Windows treats IconPath as a folder holding
                            // "<Name>_sideslipbar_normal.svg". On Linux, IconPath must itself be
                            // an .svg file. On any other OS the icon stays null.
                            if (currentMiniApp is InProcessMiniAppInfo inProcessMiniAppInfo)
                            {
                                // The image lookup and conversion run through the Avalonia UI
                                // dispatcher.
                                icon = await Dispatcher.UIThread.InvokeAsync(() =>
                                {
                                    if (MiniAppInfoToIconConverter.Instance.GetImageByIconKey(inProcessMiniAppInfo.IconKey) is DrawingImage drawingImage)
                                    {
                                        return drawingImage.ConvertDrawingImageToBase64();
                                    }
                                    else return null;
                                });
                            }
                            else if (currentMiniApp is LocalExecutableMiniAppInfo localExecutableMiniAppInfo)
                            {
                                if (OperatingSystem.IsWindows())
                                {
                                    icon = await IconExtension.ConvertSvgToBase64(Path.Combine(localExecutableMiniAppInfo.IconPath, $"{currentMiniApp.Name}_sideslipbar_normal.svg"));
                                }
                                else if (OperatingSystem.IsLinux())
                                {
                                    if (!Path.GetExtension(localExecutableMiniAppInfo.IconPath).Equals(".svg", StringComparison.OrdinalIgnoreCase))
                                    {
                                        Log.Warn($"[MiniApp] {"v1/residentsidebar/tools/detailed"} 请求的图标路径 {localExecutableMiniAppInfo.IconPath} 不是 SVG 格式的，无法转换为 Base64，小工具 Id: {localExecutableMiniAppInfo.Id}");
                                    }
                                    else
                                    {
                                        icon = await IconExtension.ConvertSvgToBase64(localExecutableMiniAppInfo.IconPath);
                                    }
                                }
                            }

                            // Icon may be null; the names are keyed by locale code for Simplified
                            // Chinese, Traditional Chinese and English.
                            var resp = new MiniAppDetailedResponse()
                            {
                                Icon = icon,
                                Langs = new Dictionary<string, string>
                                {
                                    {"zh_CN",currentMiniApp.SimplifiedChineseName},
                                    {"zh_TW",currentMiniApp.TraditionalChineseName},
                                    {"en_US",currentMiniApp.EnglishName}
                                }
                            };
                            Esb.UdiRegister.Response(e,
                                JsonSerializer.Serialize(resp, MiniAppManagerJsonContext.Default.MiniAppDetailedResponse));
                        }
                        else
                        {
                            Log.Info($"[MiniApp] 没有找到 AppId 为 {data1.AppId} 的小工具");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("[MiniApp] OnRequestReceived Error", ex);
                }
            }
            else if (e.ApplicationMessage.Topic.Contains("v1/residentsidebar/tools"))
            {
                // Generation8 boards get the scanned list plus the channel tools. Other boards get
                // the fixed Linux list on Linux and an empty JSON array elsewhere.
                if (IWBInfoHelper.GetIWBGeneration() == IwbGeneration.Generation8)
                {
                    Esb.UdiRegister.Response(e,
                        JsonSerializer.Serialize(await GetGen8SupportedMiniApps(), MiniAppJsonContext.Default.ImmutableArrayUdiMiniAppId));
                    SyncCurrentMiniAppsConfig();
                }
                else
                {
                    if (OperatingSystem.IsLinux())
                    {
                        Esb.UdiRegister.Response(e,
                            JsonSerializer.Serialize(GetLinuxSupportedMiniApps(),
                                MiniAppJsonContext.Default.ImmutableArrayUdiMiniAppId));
                    }
                    else
                    {
                        Esb.UdiRegister.Response(e, "[]");
                    }
                }
            }
        });
    }

    /// <summary>
    /// Keeps config entries that are inner tools, channel tools or locally installed, then posts
    /// the result in config order. The installed scan runs before the null check, so it happens
    /// even when no config was passed.
    /// </summary>
    private async Task SyncMiniAppsConfig(ImmutableArray<UdiMiniAppInfo>? currentMiniAppsConfig)
    {
        var localExecutableMiniAppInfos = await GetInstalledMiniAppsAsync();
        if (currentMiniAppsConfig == null)
        {
            return;
        }

        // 保留内置工具、全渠道工具以及本地已安装的小工具
        var miniApps = currentMiniAppsConfig.Value
            .Where(x => MiniAppIds.InnerTools.Contains(x.AppId)
                        || MiniAppIds.AllChannelTools.Contains(x.AppId)
                        || localExecutableMiniAppInfos.Any(l => l.Id == x.AppId))
            .ToImmutableArray();
        await Esb.UdiClient.PostAsync("/v1/touchmenu/tools", JsonSerializer.Serialize(miniApps, MiniAppJsonContext.Default.ImmutableArrayUdiMiniAppInfo));
    }

    /// <summary>
    /// This is an async void handler, so the catch stops failures from escaping. It publishes the
    /// tool list once the bus subscription succeeds, on the same generation and OS split as the
    /// request handler.
    /// </summary>
    private async void OnSubscribeSucceed(object? sender, EventArgs e)
    {
        try
        {
            if (IWBInfoHelper.GetIWBGeneration() == IwbGeneration.Generation8)
            {
                Esb.UdiRegister.Notify("v1/residentsidebar/tools", JsonSerializer.Serialize(await GetGen8SupportedMiniApps(), MiniAppJsonContext.Default.ImmutableArrayUdiMiniAppId));
            }
            else
            {
                if (OperatingSystem.IsLinux())
                {
                    Esb.UdiRegister.Notify("v1/residentsidebar/tools", JsonSerializer.Serialize(GetLinuxSupportedMiniApps(), MiniAppJsonContext.Default.ImmutableArrayUdiMiniAppId));
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error("[MiniApp] OnSubscribeSucceed Error", ex);
        }
    }

    /// <summary>
    /// 获取 Linux 系统下支持的小工具列表
    /// </summary>
    [SupportedOSPlatform("linux")]
    private ImmutableArray<UdiMiniAppId> GetLinuxSupportedMiniApps()
    {
        // The inner ids come first, followed by the outer ids.
        var returnList = new List<UdiMiniAppId>();
        returnList.AddRange(MiniAppIds.LinuxSupportedInnerMiniAppIds.Select(CreateUdiMiniAppInfo)
            .Concat(MiniAppIds.LinuxSupportedOuterMiniAppIds.Select(CreateUdiMiniAppInfo)));
        return returnList.ToArray().ToImmutableArray();
    }

    /// <summary>
    /// Ids are not de-duplicated, so an id that is both installed and a channel tool appears twice.
    /// </summary>
    private async Task<ImmutableArray<UdiMiniAppId>> GetGen8SupportedMiniApps()
    {
        var returnList = new List<UdiMiniAppId>();
        var installedMiniApps = await FindAllAvailableMiniAppsAsync();
        returnList.AddRange(installedMiniApps.Select(info=>CreateUdiMiniAppInfo(info.Id))
            .Concat(MiniAppIds.AllChannelTools.Select(CreateUdiMiniAppInfo)));
        return returnList.ToArray().ToImmutableArray();
    }

    private static UdiMiniAppId CreateUdiMiniAppInfo(string id) => new()
    {
        AppId = id
    };

    private void OnServiceConnected(object? sender, EventArgs e)
    {
        UpdateScreenPerceptionEntryStatusAsync();
    }

    private void OnActivationSourceStatusChanged(object? sender, EventArgs e)
    {
        UpdateScreenPerceptionEntryStatusAsync();
    }

    /// <summary>
    /// During an account trial the entry is shown at once without asking the service. Otherwise
    /// visibility follows the computing-device check. If the check throws, this returns false and
    /// leaves visibility unchanged.
    /// </summary>
    public async Task<bool> UpdateScreenPerceptionEntryStatusAsync()
    {
        // 如果当前是在体验中则马上显示并返回true
        if (ScreenPerceptionConfigurator.Instance.IsAccountTrialEnabled)
        {
            UpdateIsVisible(true);
            return true;
        }

        try
        {
            var hasComputingDevice =
                await Container.Current.EnsureGet<ISeewoAIService>().CheckHasComputingDeviceAsync();
            UpdateIsVisible(hasComputingDevice);
            return hasComputingDevice;
        }
        catch (Exception e)
        {
            Log.Error("检测激活过程中出现异常", e);
        }

        return false;
    }

    /// <summary>
    /// Starts false, so a first call with false schedules no UI work, while a first call with true
    /// does.
    /// </summary>
    private bool _lastVisibleStatus;

    /// <summary>
    /// The hidden list changes at once. UI work is queued only when visibility flips. Remove is a
    /// no-op if the id is absent, and Add is guarded so the id is kept once.
    /// </summary>
    private void UpdateIsVisible(bool isVisible)
    {
        if (isVisible)
        {
            _hideMiniAppIds.Remove("com.sytazo.velsatec.easiscreenperceptionminiapp");
        }
        else
        {
            if (!_hideMiniAppIds.Contains("com.sytazo.velsatec.easiscreenperceptionminiapp"))
            {
                _hideMiniAppIds.Add("com.sytazo.velsatec.easiscreenperceptionminiapp");
            }
        }

        // 排除首次调用或 IsVisible 状态未变化的情况
        if (isVisible != _lastVisibleStatus)
        {
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                // On the first activation on this device, the app is placed second in the config
                // and the flag is cleared. This branch returns without calling
                // UpdateDisplayMiniApps.
                if (isVisible && Esb.AppConfigurator.Of<MainConfiguration>().ScreenPerceptionFirstActivateOnThisDevice)
                {
                    // 如果此设备是教鞭首次激活，将教鞭二合一放在第二位置
                    var miniAppConfigProvider = Container.Current.EnsureGet<IMiniAppConfigProvider>();
                    var miniAppIds = miniAppConfigProvider.GetCurrentMiniAppsConfig();
                    var sortedMiniAppIds = CorrectlyAddMiniAppToSecondPlace(miniAppIds, "com.sytazo.velsatec.easiscreenperceptionminiapp");
                    Container.Current.EnsureGet<IMiniAppConfigProvider>()
                        .UpdateMiniAppsConfig(sortedMiniAppIds);

                    // 首次调用后将 MainConfiguration 中的 ScreenPerceptionFirstActivateOnThisDevice 设置为 false
                    Esb.AppConfigurator.Of<MainConfiguration>().ScreenPerceptionFirstActivateOnThisDevice = false;
                    return;
                }

                UpdateDisplayMiniApps();
            });
        }

        // Recorded after the comparison so the next call compares against this value.
        _lastVisibleStatus = isVisible;
    }
}
