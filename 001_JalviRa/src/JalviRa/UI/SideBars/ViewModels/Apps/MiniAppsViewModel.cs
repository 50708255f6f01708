/*
 * Keeps the sidebar's grid of mini apps in sync with MiniAppManager and answers sidebar requests
 * for app lists. The constructor routes each MiniAppsUpdated event through a reentrancy task into
 * UpdateMiniAppsCollection. That method rebuilds the item list on the UI thread, pads it with
 * placeholder entries so pages come out full, and reloads icons. When the sidebar feature switch
 * is on, two request paths are answered with JSON lists; icons for displayed apps are first
 * written to a temp folder as PNG files. UpdateDataAsync rechecks the launcher autostart flag in
 * the background and asks the manager to refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Threading;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using Sytazo.Udi.Service;
using JalviRa.Apis.Services.Apps.MiniApps;
using JalviRa.Apis.Services.Udi;
using JalviRa.UI.Core;
using JalviRa.UI.Utils;
using JalviRa.Utils;
using JalviRa.Utils.ComponentModel;
using JalviRa.Utils.IO;
using JalviRa.Framework.Mvvm;
using dotnetCampus.Threading.Reentrancy;
using DotNetCampus.Logging;
using JalviRa.Apis;

namespace JalviRa.UI.SideBars.ViewModels.Apps;

public class MiniAppsViewModel : ServiceViewModel, ISideBarDataProvider
{
    /// <summary>
    /// Each padding entry's Id is this prefix plus its index, and the request handler uses it to
    /// leave those entries out of replies.
    /// </summary>
    public const string PlaceHolderPrefix = "PlaceHolder_";

    /// <summary>
    /// 临时目录中存放应用图标的相对文件夹
    /// </summary>
    private const string IconRelativeFolder = "MiniApps\\Icons";

    /// <summary>
    /// 渲染 DrawingImage 图标时的逻辑尺寸
    /// </summary>
    private const int IconSize = 24;

    /// <summary>
    /// Set only when ProvideSideBarCapability is true at construction, so the handlers reach it
    /// through null-conditional calls.
    /// </summary>
    private readonly ISideBarCapabilityProvider? _sideBarCapabilityProvider;

    /// <summary>
    /// 每列应用数量
    /// </summary>
    public static int RowPerPage => 2;

    /// <summary>
    /// 每行应用数量
    /// </summary>
    public static int ColumnPerPage => 6;

    /// <summary>
    /// 启动器启动状态
    /// </summary>
    private bool _launcherEnabled = false;

    /// <summary>
    /// Holds real apps followed by placeholders; UpdateMiniAppsCollection changes it only on the UI
    /// thread, and the sidebar handler also reads it there.
    /// </summary>
    public ObservableCollection<MiniAppViewModel> MiniApps { get; } = [];

    public MiniAppsViewModel()
    {
        _miniAppManager = new();
        // Each update event hands its app list to this task instead of calling
        // UpdateMiniAppsCollection directly; the returned task is not awaited, so the event
        // handler returns at once.
        var updateDataTask = new KeepLastReentrancyTask<ImmutableArray<MiniAppInfo>, bool>(async apps => {
            await UpdateMiniAppsCollection(apps);
            return true;
        }, true);
        _miniAppManager.MiniAppsUpdated += (_, e) => {
            updateDataTask.InvokeAsync(e.MiniApps);
        };

        WindowActivationListener.StartListen();

        // Temp icons are cleared before the request handler is attached, because that handler
        // reuses any existing PNG file; files left from an earlier run would otherwise be served
        // instead of the current images.
        if (ProvideSideBarCapability)
        {
            TryDeleteMiniAppTempIcons();
            _sideBarCapabilityProvider = Container.Current.EnsureGet<ISideBarCapabilityProvider>();
            _sideBarCapabilityProvider.RequestReceived += SideBarCapabilityProviderOnRequestReceived;
        }

        // Not awaited, so _launcherEnabled stays false until the configuration read completes.
        InitLauncherEnabled();

        Container.Current.EnsureGet<Ipc.IMiniAppIpcService>().Initialize();
    }

    /// <summary>
    /// 从配置文件获取启动器自启开关
    /// </summary>
    private async Task InitLauncherEnabled()
    {
        var (enable, _) = await VelsatecLauncherUtils.GetLauncherAndDesktopAssistantAutomaticStartup();

        // A null value from the configuration counts as disabled.
        _launcherEnabled = enable ?? false;
        Log.Info($"[MiniApp] 初始化大桌面自启状态 launcherEnabled：{_launcherEnabled}");
    }

    /// <summary>
    /// 支持显示的数据
    /// </summary>
    public ImmutableArray<MiniAppInfo> AllMiniAppInfos
    {
        get => _miniAppManager.AllMiniAppInfos;
    }

    public event EventHandler InstalledMiniAppsChanged
    {
        add => _miniAppManager.InstalledMiniAppsChanged += value;
        remove => _miniAppManager.InstalledMiniAppsChanged -= value;
    }

    /// <summary>
    /// Null until RegisterImageLocator is called; it is passed as is to every item's icon load.
    /// </summary>
    private Func<string, IImage>? _imageLocator;

    private readonly MiniAppManager _miniAppManager;

    /// <summary>
    /// 获取图片资源
    /// </summary>
    /// <param name="imageLocator"></param>
    public void RegisterImageLocator(Func<string, IImage> imageLocator)
    {
        _imageLocator = imageLocator;
    }

    /// <summary>
    /// 更新应用数据
    /// </summary>
    /// <returns>后台任务</returns>
    public Task UpdateDataAsync()
    {
        // FillDesignTimeData is marked Conditional("DEBUG"), so in release builds this call is
        // removed and design mode shows nothing extra.
        if (Design.IsDesignMode)
        {
            FillDesignTimeData();
        }

        // The work runs in the background without being awaited, and a completed task is returned
        // at once, so callers cannot wait for the refresh to finish.
        _ = Task.Run(async () =>
        {
            var (launcherEnabled, _) = await VelsatecLauncherUtils.GetLauncherAndDesktopAssistantAutomaticStartup();
            // A null reading leaves the cached flag alone; only a real change triggers
            // UpdateDisplayMiniApps.
            if (launcherEnabled.HasValue && _launcherEnabled != launcherEnabled.Value)
            {
                Log.Info($"[MiniApp] 大桌面自启状态发生变更 launcherEnabled：{_launcherEnabled}，newValue: {launcherEnabled}");
                _launcherEnabled = launcherEnabled.Value;
                _miniAppManager.UpdateDisplayMiniApps();
            }

            // Runs on every call, whether or not the launcher flag changed.
            _ = _miniAppManager.UpdateScreenPerceptionEntryStatusAsync();
        });
        return Task.CompletedTask;
    }

    /// <summary>
    /// 更新大屏感知功能是否激活状态
    /// </summary>
    /// <returns></returns>
    public Task UpdateScreenPerceptionActivationStatusAsync()
    {
        return _miniAppManager.UpdateScreenPerceptionEntryStatusAsync();
    }

    /// <summary>
    /// 查找所有应用
    /// </summary>
    public async Task<ImmutableArray<MiniAppInfo>> FindAllMiniApps()
    {
        var appsSource = await _miniAppManager.FindAllAvailableMiniAppsAsync();
        // Outside generation 8, only discovered apps are returned; on generation 8, channel apps
        // are merged in as well.
        if (IWBInfoHelper.GetIWBGeneration() is not IwbGeneration.Generation8)
        {
            List<MiniAppInfo> result = new();
            result.AddRange(appsSource.OrderBy(m => m.ConfigPriority));
            return ImmutableCollectionsMarshal.AsImmutableArray(result.ToArray());
        }

        var channelMiniApps = _miniAppManager.GetAllChannelMiniApps();
        List<MiniAppInfo> results = new();
        // DistinctBy keeps the first item for each Id, so a discovered app wins over a channel app
        // with the same Id; OrderBy is stable, so equal priorities keep that concatenated order.
        results.AddRange(appsSource.Concat(channelMiniApps).DistinctBy(info => info.Id).OrderBy(m => m.ConfigPriority));
        return ImmutableCollectionsMarshal.AsImmutableArray(results.ToArray());
    }

    /// <summary>
    /// 安装目录变更后调用，用于刷新 miniApp 列表
    /// </summary>
    private async Task UpdateMiniAppsCollection(ImmutableArray<MiniAppInfo> miniApps)
    {
        // Runs directly when already on the UI thread; otherwise the work is posted there and
        // awaited.
        if (Dispatcher.UIThread.CheckAccess())
        {
            await ActionAsync().ConfigureAwait(true);
        }
        else
        {
            await Dispatcher.UIThread.InvokeAsync(ActionAsync);
        }

        return;

        async Task ActionAsync()
        {
            var newItems = miniApps.Select(x => new MiniAppViewModel(x)).ToList();

            // Padding rule: an empty list gets none; up to 6 apps fill one row, so 4 apps get 2;
            // above that, the count is rounded up to a multiple of 12, so 7 apps get 5, 13 get 11
            // and 12 get 0.
            int screenCapacity = ColumnPerPage * RowPerPage;
            int placeHolderCount = 0;

            if (newItems.Count == 0)
            {
                placeHolderCount = 0;
            }
            else if (newItems.Count <= ColumnPerPage)
            {
                placeHolderCount = ColumnPerPage - newItems.Count;
            }
            else
            {
                placeHolderCount = (screenCapacity - newItems.Count % screenCapacity) % screenCapacity;
            }

            for (int i = 0; i < placeHolderCount; i++)
            {
                // Placeholders have empty names and Ids PlaceHolder_0, PlaceHolder_1 and so on, so
                // their keys are identical between rebuilds.
                newItems.Add(new(new PlaceHolderMiniAppInfo()
                {
                    Id = $"{PlaceHolderPrefix}{i}",
                    DisplayName = "",
                    Name = "",
                }));
            }

            // Icons are reloaded only when UpdateIfChanged reports a change, and then for every
            // item in MiniApps, one after another at the scaled size of 40.
            if (MiniApps.UpdateIfChanged(newItems, x => x.EqualityKey))
            {
                int iconSize = UIConstValues.GetUIScaledAppIconSize(40);
                foreach (var miniAppViewModel in MiniApps)
                {
                    await miniAppViewModel.UpdateIconImageAsync(_imageLocator, iconSize);
                }
            }
        }
    }

    /// <summary>
    /// 清理临时目录中的应用图标
    /// </summary>
    private static void TryDeleteMiniAppTempIcons()
    {
        // Only files directly in the folder are deleted. The first failure stops the loop and is
        // logged, so any remaining files stay in place.
        var iconFolder = Path.Combine(Esb.Path.TempFolder, IconRelativeFolder);
        if (Directory.Exists(iconFolder))
        {
            try
            {
                foreach (var file in Directory.GetFiles(iconFolder))
                {
                    File.Delete(file);
                }
            }
            catch (Exception ex)
            {
                Log.Error($"[CommonApp] Failed to clean up icon folder: {iconFolder}", ex);
            }
        }
    }

    /// <summary>
    /// 获取应用图标的保存路径（会确保目录存在）
    /// </summary>
    private static string GetIconSavePath(MiniAppInfo app)
    {
        // Uses the same folder that TryDeleteMiniAppTempIcons clears; the file name is the app Id
        // plus .png, so each Id maps to exactly one file.
        var iconFolder = Path.Combine(Esb.Path.TempFolder, IconRelativeFolder);
        Folder.EnsureDirectoryExisting(iconFolder);
        return Path.Combine(iconFolder, app.Id + ".png");
    }

    private void SideBarCapabilityProviderOnRequestReceived(object? sender, UdiServiceRequest e)
    {
        // Request paths are matched exactly; any other path is ignored.
        if (e.Request == "/v1/residentsidebar/miniapps/get")
        {
            // The displayed collection and its icons are read on the UI thread, where
            // UpdateMiniAppsCollection changes them.
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                try
                {
                    List<MiniAppData> infos = [];
                    foreach (var miniAppViewModel in MiniApps)
                    {
                        if (miniAppViewModel.Info.Id.StartsWith(PlaceHolderPrefix))
                            continue; // 跳过占位项

                        var iconPath = GetIconSavePath(miniAppViewModel.Info);
                        // An existing file is reused as is; the folder is cleared only at
                        // construction, so an icon that changes later in the session keeps its
                        // first saved file.
                        if (!File.Exists(iconPath))
                        {
                            SaveIImageToFile(miniAppViewModel.Icon, iconPath);
                        }

                        infos.Add(new(miniAppViewModel.Info.Id, miniAppViewModel.Info.DisplayName, iconPath));
                    }

                    string response = JsonSerializer.Serialize(
                        ImmutableCollectionsMarshal.AsImmutableArray(infos.ToArray()),
                        MiniAppsJsonContext.Default.ImmutableArrayMiniAppData);
                    // A reply is sent only if the whole list was built; after an exception, the
                    // error is logged and this handler sends nothing.
                    _sideBarCapabilityProvider?.Response(e, response);
                }
                catch (Exception ex)
                {
                    Log.Error($"Handle SideBarCapabilityProvider Request Failed, {e.Request} {e.Data}", ex);
                }
            });
            return;
        }

        if (e.Request == "/v1/residentsidebar/miniapps/local/installed/get")
        {
            // Lists installed apps from the manager instead of the displayed collection, so
            // placeholders never appear here; a null IconPath is sent as an empty string.
            Dispatcher.UIThread.InvokeAsync(async () =>
            {
                try
                {
                    List<MiniAppData> infos = [];
                    var apps = await _miniAppManager.GetInstalledMiniAppsAsync();
                    foreach (var app in apps)
                    {
                        infos.Add(new(app.Id, app.DisplayName, app.IconPath ?? string.Empty));
                    }

                    string response = JsonSerializer.Serialize(
                        ImmutableCollectionsMarshal.AsImmutableArray(infos.ToArray()),
                        MiniAppsJsonContext.Default.ImmutableArrayMiniAppData);
                    _sideBarCapabilityProvider?.Response(e, response);
                }
                catch (Exception ex)
                {
                    Log.Error($"Handle SideBarCapabilityProvider Request Failed, {e.Request} {e.Data}", ex);
                }
            });
        }
    }

    /// <summary>
    /// 尝试把图片保存到 path 中，DrawingImage 会先渲染为位图
    /// </summary>
    /// <param name="image"></param>
    /// <param name="path"></param>
    private static void SaveIImageToFile(IImage image, string path)
    {
        // Bitmaps are saved directly and DrawingImages are rendered first. Any other type, or
        // null, is only logged and no file is written, but the caller still reports the path.
        switch (image)
        {
            case Bitmap bitmap:
                bitmap.Save(path);
                break;
            case DrawingImage drawingImage:
                SaveDrawingImageToFile(drawingImage, path);
                break;
            default:
                Log.Warn($"[MiniApp] SaveIImageToFile: {image?.GetType().FullName} is not supported， {path}");
                break;
        }
    }

    /// <summary>
    /// 将 DrawingImage 渲染并保存到文件。
    /// </summary>
    /// <param name="drawingImage">要渲染的 DrawingImage</param>
    /// <param name="filePath">保存路径</param>
    private static void SaveDrawingImageToFile(DrawingImage drawingImage, string filePath)
    {
        // The base size of 24 is scaled and rendered at 96 DPI, so the pixel size equals the
        // scaled logical size.
        int logicalSize = UIConstValues.GetUIScaledAppIconSize(IconSize);

        var pixelSize = new PixelSize(logicalSize, logicalSize);
        var dpiSize = new Vector(96, 96);

        using var renderTarget = new RenderTargetBitmap(pixelSize, dpiSize);
        // The drawing context is disposed before Save, so the drawing is complete when the bitmap
        // is written.
        using (var ctx = renderTarget.CreateDrawingContext())
        {
            ctx.DrawImage(drawingImage,
                new Avalonia.Rect(0, 0, logicalSize, logicalSize));
        }
        renderTarget.Save(filePath);
    }

    /// <summary>
    /// Read from the feature switches on each access, but the constructor consults it only once.
    /// </summary>
    private bool ProvideSideBarCapability => ClientEdition.Current.FeatureSwitches.ProvideSideBarCapability;

    /// <summary>
    /// Compiled into DEBUG builds only; for each item, it logs the icon key or path, the icon type
    /// and size, the executable path and the update-check flag.
    /// </summary>
    [Conditional("DEBUG")]
    private void DebugLogApps(IEnumerable<MiniAppViewModel> miniApps)
    {
        foreach (var miniApp in miniApps)
        {
            // Property patterns match only when the key or path is non-null; a null value falls
            // through to "null".
            var icoPath = miniApp.Info switch
            {
                InProcessMiniAppInfo { IconKey: { } iconKey } => iconKey ?? "null",
                LocalExecutableMiniAppInfo { IconPath: { } iconPath } => iconPath ?? "null",
                _ => "null"
            };
            var icoPathResult = miniApp.Icon switch
            {
                Bitmap bitmap =>
                    $"Bitmap: {bitmap.PixelSize.Width}×{bitmap.PixelSize.Height} Path: {icoPath}",
                DrawingImage drawingImage =>
                    $"DrawingImage: {drawingImage.Size.Width}×{drawingImage.Size.Height} Key={icoPath}",
                null => $"null",
                _ => $"{miniApp.Icon.GetType().FullName}: Key={icoPath}"
            };
            var pathResult = miniApp.Info switch
            {
                InProcessMiniAppInfo inProcessMiniAppInfo => $"InProcess: {inProcessMiniAppInfo.Id}",
                LocalExecutableMiniAppInfo localExecutableMiniAppInfo => $"LocalExecutable: {localExecutableMiniAppInfo.ExecutablePath}",
                _ => "null"
            };
            var update = miniApp.Info switch
            {
                InProcessMiniAppInfo => "false",
                LocalExecutableMiniAppInfo localExecutableMiniAppInfo => $"{localExecutableMiniAppInfo.CheckForUpdates}",
                _ => "null"
            };

            Log.Debug($"[MiniApp] {miniApp.Info.DisplayName} ({miniApp.Info.Id})\n" +
                      $"          ExecutablePath={pathResult}\n" +
                      $"          Icon={icoPathResult}\n" +
                      $"          CheckForUpdates={update}");
        }
    }

    /// <summary>
    /// 用于设计时预览的虚假数据
    /// </summary>
    [Conditional("DEBUG")]
    private void FillDesignTimeData()
    {
        // Three in-process sample apps with no Execute action, shown only in the designer.
        List<MiniAppInfo> apps =
        [
            new InProcessMiniAppInfo()
            {
                Id = "com.sytazo.velsatec.desktop_annotation",
                Name = "DesktopAnnotation",
                DisplayName = "批注",
                IconKey = "DesktopAnnotation",
                Execute = null,
            },
            new InProcessMiniAppInfo()
            {
                Id = "com.sytazo.velsatec.desktop_halfscreen",
                Name = "降半屏",
                DisplayName = "降半屏",
                IconKey = "HalfScreen",
                Execute = null,
            },
            new InProcessMiniAppInfo()
            {
                Id = "com.sytazo.velsatec.desktop_luckyrandom",
                Name = "RandomPick",
                DisplayName = "随机抽选",
                IconKey = "RandomPick",
                Execute = null,
            },
        ];

        // Appends to the collection instead of replacing it, and adds no placeholders.
        MiniApps.AddRange(apps.Select(x => new MiniAppViewModel(x)));
    }
}
