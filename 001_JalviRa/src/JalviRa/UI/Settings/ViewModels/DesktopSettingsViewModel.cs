/*
 * Drives the desktop personalization page. It handles three launcher toggles, syncing the chosen
 * wallpaper to the system, and a wallpaper gallery. OnEnter refreshes the toggles from the
 * launcher utilities without awaiting and reads the sync flag from configuration. It also rebuilds
 * the gallery: a select-file tile first, then wallpapers listed by a web API. One shared command
 * routes every tile click to SetWallpaperAsync. That method downloads or picks the image and hands
 * it to the launcher. It also passes the file to SystemParametersInfoW only when syncing is on,
 * the host is Windows and the device is known to be single-screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Threading.Tasks;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Avalonia.Controls;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using DotNetCampus.Logging;
using JalviRa.Apis;
using JalviRa.Apis.Services.Account;
using JalviRa.Apis.Services.Foundation;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Apis.Services.Udi;
using JalviRa.Framework.Mvvm;
using JalviRa.UI.SideBars.ViewModels;
using JalviRa.UI.SideBars.Views.Dialogs;
using JalviRa.Utils;
using ReactiveUI;
using FridayConfig = JalviRa.Apis.Services.Foundation.FridayConfig;

namespace JalviRa.UI.Settings.ViewModels;

/// <summary>
/// 系统桌面设置页面 ViewModel，管理壁纸、系统壁纸同步等相关属性。
/// </summary>
public class DesktopSettingsViewModel : ViewModelBase
{
    /// <summary>
    /// Taken from Esb when the page is constructed; GetWallpaper and SetSystemDesktopWallpaper go
    /// through it, while the model query in CheckIsMultiScreen calls Esb.UdiClient directly.
    /// </summary>
    private readonly UdiClient _udiClient;

    private bool _isDesktopAssistantStartup;

    private bool _isSeewoDesktopEnabled;

    private bool _isSyncWallpaperToSystem;

    private bool _isLauncherBackButtonShown;

    /// <summary>
    /// Static tri-state: null means the device model has not been checked yet. Once a check
    /// succeeds, the result is shared by every instance and later checks return immediately.
    /// </summary>
    private static bool? _isMultiScreen;

    /// <summary>
    /// Base value of the x-auth-channel header used when listing wallpapers; the edition flag picks
    /// one of two names, and GetNetWallpaper may append suffixes.
    /// </summary>
    private static readonly string Suppliers = ClientEdition.Current.Properties.ZhongXinVersion ? "neutral" : "seewo";

    /// <summary>
    /// Camel-case naming so the API's lower-camel JSON keys bind to the response models'
    /// properties.
    /// </summary>
    private static readonly JsonSerializerOptions JsonSerializerOptions = new JsonSerializerOptions(JsonSerializerDefaults.General)
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
    };

    private const string UdiSetSystemDesktopWallpaper = "/v1/seewoiip/service/wallpaper/setSystemDesktopWallpaper";

    /// <summary>
    /// Applied to the GetWallpaper request through a CancellationTokenSource; after three seconds
    /// the request is cancelled, and the catch turns that into an empty result.
    /// </summary>
    private readonly TimeSpan _timeout = TimeSpan.FromSeconds(3);

    /// <summary>
    /// 壁纸列表，首项为选择文件的按钮，其后为网络壁纸
    /// </summary>
    public ObservableCollection<WallpaperItemViewModelBase> WallpaperItems { get; } = [];

    /// <summary>
    /// The command is created before any tiles, because every tile receives it at construction. The
    /// multi-screen check starts unawaited, so a failure here goes unobserved, and
    /// UpdateWallpaperItemsAsync repeats the check inside a try.
    /// </summary>
    public DesktopSettingsViewModel()
    {
        // The clicked tile arrives as the command parameter, and the command stays disabled while
        // a previous execution is running.
        SelectWallpaperCommand = ReactiveCommand.CreateFromTask<WallpaperItemViewModelBase>(SetWallpaperAsync);

        _udiClient = Esb.UdiClient;

        _ = CheckIsMultiScreen();
    }

    /// <summary>
    /// Each launcher toggle setter stores the value, raises the change, reports an analytics event
    /// and then pushes the value to VelsatecLauncherUtils. Loading state from the launcher
    /// therefore goes through the fields instead, as UpdateLauncherAutomaticStartupAsync does.
    /// </summary>
    public bool IsSeewoDesktopEnabled
    {
        get => _isSeewoDesktopEnabled;
        set
        {
            this.RaiseAndSetIfChanged(ref _isSeewoDesktopEnabled, value);
            FridayConfig.EventReportAction.ReportEvent("settings_2_personalization_desktop_style_default_click",
                                                       parameters: new()
                                                       {
                                                           ["desktop_style_default"] = value ? "希沃桌面" : "windows",
                                                       });
            VelsatecLauncherUtils.SetLauncherAutomaticStartup(value);
        }
    }

    public bool IsDesktopAssistantStartup
    {
        get => _isDesktopAssistantStartup;
        set
        {
            this.RaiseAndSetIfChanged(ref _isDesktopAssistantStartup, value);
            FridayConfig.EventReportAction.ReportEvent("settings_2_personalization_desktop_assistant_startup_set",
                                                       parameters: new()
                                                       {
                                                           ["desktop_assistant_startup"] = value ? "开" : "关",
                                                       });
            VelsatecLauncherUtils.SetDesktopAssistantAutomaticStartup(value);
        }
    }

    public bool IsLauncherBackButtonShown
    {
        get => _isLauncherBackButtonShown;
        set
        {
            this.RaiseAndSetIfChanged(ref _isLauncherBackButtonShown, value);
            FridayConfig.EventReportAction.ReportEvent("settings_2_personalization_desktop_switch_click",
                                                       parameters: new()
                                                       {
                                                           ["desktop_switch"] = value ? "开" : "关",
                                                       });
            VelsatecLauncherUtils.SetLauncherBackButtonShown(value);
        }
    }

    public bool IsSyncWallpaperToSystem
    {
        get => _isSyncWallpaperToSystem;
        set
        {
            this.RaiseAndSetIfChanged(ref _isSyncWallpaperToSystem, value);
            // Persisted immediately to the main configuration; OnEnter reads it back through this
            // same setter, so entering the page rewrites the stored value unchanged.
            Esb.AppConfigurator.Of<MainConfiguration>().SyncWallpaperSettingToSystem = value;
        }
    }

    public ICommand SelectWallpaperCommand { get; }

    public bool IsUseHigherEdu => false;

    /// <summary>
    /// IsLoading is set before any work and cleared in finally, so the tile's spinner ends on
    /// success, on failure and on the early returns for a cancelled or oversized file pick.
    /// </summary>
    private async Task SetWallpaperAsync(WallpaperItemViewModelBase wallpaperItem)
    {
        wallpaperItem.IsLoading = true;
        try
        {
            switch (wallpaperItem)
            {
                case WallpaperItemViewModel wallpaper:
                {
                    // LocalUrl starts as an empty string, so File.Exists fails on the first
                    // selection and the image is fetched; later selections reuse the recorded
                    // path.
                    if (!File.Exists(wallpaper.LocalUrl))
                    {
                        // The cache file is named after the wallpaper's Uuid in the side bar temp
                        // folder, so a download from an earlier run is reused without going to the
                        // network.
                        var localPath = Container.Current.EnsureGet<ISideBarPath>().TempFolder + "/" + wallpaper.Uuid + ".png";
                        if (!File.Exists(localPath))
                        {
                            using var httpClient = new HttpClient();
                            var bytes = await httpClient.GetByteArrayAsync(wallpaper.Url);
                            await File.WriteAllBytesAsync(localPath, bytes);
                        }

                        wallpaper.LocalUrl = localPath;
                    }

                    FridayConfig.EventReportAction.ReportEvent("settings_2_personalization_wallpaper_page_preset_set",
                                                               parameters: new()
                                                               {
                                                                   ["wallpaper_number"] = WallpaperItems.IndexOf(wallpaper),
                                                               });
                    await VelsatecLauncherUtils.SetLauncherWallpaper(wallpaper.LocalUrl);
                    // The system wallpaper is only touched when _isMultiScreen is exactly false,
                    // so an unfinished or failed model check (null) skips it just as multi-screen
                    // does.
                    if (IsSyncWallpaperToSystem && OperatingSystem.IsWindows() && _isMultiScreen == false)
                    {
                        SystemParametersInfoW(0x0014, 0, wallpaper.LocalUrl, 0x0003);
                    }

                    break;
                }
                case SelectFileWallpaperItemViewModel:
                {
                    FridayConfig.EventReportAction.ReportEvent("settings_2_personalization_wallpaper_page_customize_click");

                    // The select-file interaction returns null or empty when the user cancels,
                    // which ends the command quietly without any toast.
                    var localPath = await Interactions.SelectFile.Handle(Unit.Default).ToTask();

                    if (string.IsNullOrEmpty(localPath))
                    {
                        return;
                    }

                    // The limit is 10 × 1024 × 1024 = 10,485,760 bytes; a file one byte larger
                    // gets the warning toast and is not applied.
                    if (new FileInfo(localPath).Length > 10 * 1024 * 1024)
                    {
                        new ToastWindow("自定义壁纸需要小于10M，请重新选择", TipColor.Orange).Show();
                        return;
                    }

                    FridayConfig.EventReportAction.ReportEvent("settings_2_personalization_wallpaper_page_customize_set");
                    await VelsatecLauncherUtils.SetLauncherWallpaper(localPath);
                    if (IsSyncWallpaperToSystem && OperatingSystem.IsWindows() && _isMultiScreen == false)
                    {
                        SystemParametersInfoW(0x0014, 0, localPath, 0x0003);
                    }

                    break;
                }
                default:
                    // This throw falls into the catch below, so an unknown tile type shows the
                    // failure toast rather than escaping the command.
                    throw new NotSupportedException("不支持的壁纸类型");
            }

            new ToastWindow("设置壁纸成功", TipColor.Blue).Show();
        }
        catch (Exception)
        {
            new ToastWindow("设置壁纸失败", TipColor.Orange).Show();
        }
        finally
        {
            wallpaperItem.IsLoading = false;
        }
    }

    /// <summary>
    /// The channel header is the base supplier plus "-multi" on multi-screen devices, for example
    /// base becomes base-multi. A non-200 status, an exception or a null result all yield an empty
    /// list rather than an error.
    /// </summary>
    private async Task<IReadOnlyList<WallpaperItemViewModel>> GetNetWallpaper(UIProperties uiProperties)
    {
        var suppliers = Suppliers;
        if (IsUseHigherEdu)
        {
            suppliers += "-hedu";
        }

        if (_isMultiScreen == true)
        {
            suppliers += "-multi";
        }

        using var client = new HttpClient();
        try
        {
            var url = $"{CustomContext.IfpdHost}/ifpd-basic-service/api/basic/wallpaper/v1/list";
            // The channel is sent as a request header, and a fresh client per call keeps the
            // header from leaking into other requests.
            client.DefaultRequestHeaders.Add("x-auth-channel", suppliers);
            var responseStr = await client.GetStringAsync(url);
            var response = JsonSerializer.Deserialize<ApiModel>(responseStr, JsonSerializerOptions);
            if (response is not { StatusCode: 200 })
            {
                Log.Warn("获取网络壁纸失败", null);
                return [];
            }

            // The payload arrives in two layers: the outer envelope carries the status code, and
            // its Data is deserialized again into the wallpaper result.
            var dataModel = JsonSerializer.Deserialize<WallpaperResultModel>(response.Data!, JsonSerializerOptions);
            var wallpapers = dataModel?.Result.Select(x =>
            {
                // Every network tile gets the page's shared command and the same UI properties as
                // the select-file tile.
                return new WallpaperItemViewModel(
                    x.Uuid,
                    x.Url,
                    x.Thumbnail,
                    x.HoverThumbnail,
                    SelectWallpaperCommand,
                    uiProperties
                    );
            }).ToList();
            return wallpapers ?? new List<WallpaperItemViewModel>();
        }
        catch (Exception e)
        {
            Log.Warn("获取网络壁纸失败", e);
            return [];
        }
    }

    /// <summary>
    /// A fresh hyphen-less GUID is sent as the uuid query value on each call. The reply is parsed
    /// as a JSON object and its localUrl string is returned, and an empty reply, a missing key, a
    /// timeout or any error all give an empty string.
    /// </summary>
    private async Task<string> GetWallpaper()
    {
        var uuid = Guid.NewGuid().ToString("N");
        try
        {
            var cts = new CancellationTokenSource(_timeout);
            var str = await _udiClient.GetStringAsync($"/v1/seewoiip/service/wallpaper/getWallpaper?uuid={uuid}", cts.Token);
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }

            var path = JsonSerializer.Deserialize<JsonObject>(str, (JsonSerializerOptions?)null);
            return path?["localUrl"]?.GetValue<string>() ?? string.Empty;
        }
        catch (Exception e)
        {
            Log.Warn("获取壁纸失败", e);
            return string.Empty;
        }
    }


    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    [SupportedOSPlatform("windows")]
    private static extern int SystemParametersInfoW(int uAction, int uParam, string lpvParam, int fuWinIni);


    /// <summary>
    /// Posts the file path and style as a JSON object and reports success only when the post
    /// completes without throwing; errors are logged and turned into false.
    /// </summary>
    private async Task<bool> SetSystemDesktopWallpaper(string filePath, int style)
    {
        try
        {
            await _udiClient.PostJsonAsync(UdiSetSystemDesktopWallpaper, new JsonObject()
            {
                ["filePath"] = filePath,
                ["style"] = style
            });
            return true;
        }
        catch (Exception e)
        {
            Log.Warn("设置系统桌面壁纸失败", e);
            return false;
        }
    }

    /// <summary>
    /// The three refreshes start without being awaited, so the page can render at once and
    /// properties update as each finishes. The sync flag is read synchronously.
    /// </summary>
    public void OnEnter()
    {
        _ = UpdateLauncherAutomaticStartupAsync();
        _ = UpdateLauncherBackButtonShownAsync();
        _ = UpdateWallpaperItemsAsync();

        IsSyncWallpaperToSystem = Esb.AppConfigurator.Of<MainConfiguration>().SyncWallpaperSettingToSystem;
    }

    private async Task CheckIsMultiScreen()
    {
        if (_isMultiScreen is not null)
        {
            return;
        }

        // A null response or missing value leaves result null, and the patterns then fail, so the
        // device counts as single-screen.
        var response = await Esb.UdiClient.GetJsonAsync("/v1/device/product/model");
        var result = response?["value"]?.GetValue<string>();
        // List patterns on the model string: it must start with "BG" and end with "EG", or start
        // with "EG" and end with "EA", with anything between. For example "BGxxEG" matches, and so
        // does "BGEG" with nothing between, but "BGE" is too short for either pattern.
        var isFound = result is ['B', 'G', .., 'E', 'G'] or ['E', 'G', .., 'E', 'A'];
        _isMultiScreen = isFound;
    }

    private async Task UpdateLauncherAutomaticStartupAsync()
    {
        (bool? launcher, bool? desktopAssistant) = await VelsatecLauncherUtils.GetLauncherAndDesktopAssistantAutomaticStartup();
        // Writing the fields through RaiseAndSetIfChanged bypasses the setters, so loading state
        // neither reports events nor writes startup settings back. A null from the launcher keeps
        // the current value.
        this.RaiseAndSetIfChanged(ref _isSeewoDesktopEnabled, launcher ?? IsSeewoDesktopEnabled, nameof(IsSeewoDesktopEnabled));
        this.RaiseAndSetIfChanged(ref _isDesktopAssistantStartup, desktopAssistant ?? IsDesktopAssistantStartup, nameof(IsDesktopAssistantStartup));
    }

    private async Task UpdateLauncherBackButtonShownAsync()
    {
        var isShown = await VelsatecLauncherUtils.GetLauncherBackButtonShown();
        this.RaiseAndSetIfChanged(ref _isLauncherBackButtonShown, isShown, nameof(IsLauncherBackButtonShown));
    }

    private async Task UpdateWallpaperItemsAsync()
    {
        try
        {
            // The model check is awaited first because both the tiles' UIProperties and the
            // channel suffix depend on it. A failure is logged and the page treats the device as
            // single-screen.
            await CheckIsMultiScreen();
        }
        catch (Exception e)
        {
            Log.Warn("获取设备型号失败", e);
        }

        var uiProperties = new UIProperties(_isMultiScreen ?? false);
        // The list is rebuilt on every page entry, with the select-file tile always first. If the
        // network list fails, only that tile remains.
        WallpaperItems.Clear();
        WallpaperItems.Add(new SelectFileWallpaperItemViewModel(SelectWallpaperCommand, uiProperties));
        WallpaperItems.AddRange(await GetNetWallpaper(uiProperties));
    }
}

/// <summary>
/// Shared base for gallery tiles: each one carries the page's command, the layout properties and a
/// loading flag that SetWallpaperAsync toggles around its work.
/// </summary>
public class WallpaperItemViewModelBase : ViewModelBase
{
    public WallpaperItemViewModelBase(ICommand SelectWallpaperCommand, UIProperties UIProperties)
    {
        this.SelectWallpaperCommand = SelectWallpaperCommand;
        this.UIProperties = UIProperties;
    }

    public ICommand SelectWallpaperCommand { get; }
    public UIProperties UIProperties { get; }

    private bool _isLoading;

    public bool IsLoading
    {
        get => _isLoading;
        set => this.RaiseAndSetIfChanged(ref _isLoading, value);
    }
}

/// <summary>
/// A network wallpaper tile; its remote Url is fetched on first selection and cached in LocalUrl,
/// which starts empty.
/// </summary>
public class WallpaperItemViewModel : WallpaperItemViewModelBase
{
    public WallpaperItemViewModel(
        string Uuid,
        string Url,
        string Thumbnail,
        string HoverThumbnail,
        ICommand SelectWallpaperCommand,
        UIProperties UIProperties
    ) : base(SelectWallpaperCommand, UIProperties)
    {
        this.Uuid = Uuid;
        this.Url = Url;
        this.Thumbnail = Thumbnail;
        this.HoverThumbnail = HoverThumbnail;
        LocalUrl = "";
    }

    public string Uuid { get; }
    public string Url { get; }
    public string Thumbnail { get; }
    public string HoverThumbnail { get; }
    public string LocalUrl { get; set; }
}

/// <summary>
/// Marker tile with no data of its own; SetWallpaperAsync recognizes its type and opens the file
/// picker instead of downloading.
/// </summary>
public class SelectFileWallpaperItemViewModel(
    ICommand SelectWallpaperCommand,
    UIProperties UIProperties
) : WallpaperItemViewModelBase(SelectWallpaperCommand, UIProperties);
