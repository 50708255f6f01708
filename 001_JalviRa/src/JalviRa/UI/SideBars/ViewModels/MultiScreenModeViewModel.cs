/*
 * Keeps the multi-screen sidebar entry in step with the device. After hardware recognition it
 * decides whether the entry shows, loads and displays the current clone or extend screen mode, and
 * enables the mode and cross-screen buttons from the screen count. Data arrives by two paths: a
 * GET at startup or refresh, and pushed notifications registered in the constructor. Both paths
 * feed the same update methods. RefreshViewAsync runs one call at a time through a semaphore,
 * while screen-mode view changes and display-change events are posted to the UI thread.
 */
using System;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Avalonia.Media;
using Avalonia.Threading;
using DotNetCampus.Logging;
using static JalviRa.Apis.Esb;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Framework.Mvvm;
using JalviRa.Localizations;
using JalviRa.UI.Core;
using JalviRa.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ReactiveUI;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Sytazo.AppHosting.Extensions.DependencyInjection;

namespace JalviRa.UI.SideBars.ViewModels;

/// <summary>
/// 联屏教学模式的侧边栏ViewModel
/// </summary>
public class MultiScreenModeViewModel : ServiceViewModel, ISideBarDataProvider
{
    /// <summary>
    /// 单屏模式名称
    /// </summary>
    private const string SingleModeName = "Single";

    /// <summary>
    /// 双屏模式名称
    /// </summary>
    private const string DualModeName = "Dual";

    /// <summary>
    /// 三屏模式名称
    /// </summary>
    private const string TripleModeName = "Triple";

    /// <summary>
    /// 复制模式名称
    /// </summary>
    private const string CloneModeName = "clone";

    /// <summary>
    /// 扩展模式名称
    /// </summary>
    private const string ExtendModeName = "extend";

    /// <summary>
    /// 图片资源路径
    /// </summary>
    private const string ResourcesPath = "avares://JalviRa/UI/SideBars/Views/Resources/Images/";

    /// <summary>
    /// 是否在侧边栏展示
    /// </summary>
    private bool _isShow;

    /// <summary>
    /// 屏幕模式对应的字符串
    /// </summary>
    private string _screenModeText;

    /// <summary>
    /// 屏幕模式Image对象
    /// </summary>
    private IImage? _screenModeImage;

    /// <summary>
    /// 屏幕模式按钮是否可用
    /// </summary>
    private bool _isScreenModeButtonValid;

    /// <summary>
    /// 跨屏按钮是否可用
    /// </summary>
    private bool _isCrossScreenButtonValid;

    /// <summary>
    /// 屏幕模式面板是否展示
    /// </summary>
    private bool _isScreenModePanelVisible;

    /// <summary>
    /// Admits one RefreshViewAsync at a time, so overlapping calls from the constructor,
    /// UpdateDataAsync and notifications read the teaching mode and set IsShow in turn rather than
    /// interleaving their awaits.
    /// </summary>
    private readonly SemaphoreSlim _initMultiTeachingModeLock = new(1, 1);

    /// <summary>
    /// 复制模式图片
    /// </summary>
    private IImage? _cloneImage;

    /// <summary>
    /// 扩展模式图片
    /// </summary>
    private IImage? _extendImage;

    /// <summary>
    /// 构造函数
    /// </summary>
    public MultiScreenModeViewModel()
    {
        // Handlers are registered before either initial task runs, so a pushed change can arrive
        // before InitScreenModeAsync or RefreshViewAsync finishes; both handlers reuse the update
        // methods of the fetch path.
        Apis.Esb.UdiClient.AddHandler("/v1/seewomulti_screen/service/info/multi_teachingInfo", HandleMultiTeachingMode);
        Apis.Esb.UdiClient.AddHandler("/v1/seewoIfp/screen/currentmode", HandleScreenMode);

        // Both tasks are started and discarded; each awaits hardware recognition before touching
        // any state.
        _ = InitScreenModeAsync();
        _ = RefreshViewAsync();

        // The dispatcher operation is discarded, so the button state is recomputed later on the UI
        // thread rather than on the thread that raised the event.
        MultiScreensDisplayInfoHelper.DisplayInfosChanged += (_, _) => Dispatcher.UIThread.InvokeAsync(RefreshButtonState);
    }

    /// <summary>
    /// 是否在侧边栏展示，根据是否为联屏教学模式决定是否在侧边栏展示
    /// </summary>
    public bool IsShow
    {
        get => _isShow;
        set => this.RaiseAndSetIfChanged(ref _isShow, value);
    }

    /// <summary>
    /// 屏幕模式Text
    /// </summary>
    public string ScreenModeText
    {
        get => _screenModeText;
        set => this.RaiseAndSetIfChanged(ref _screenModeText, value);
    }

    /// <summary>
    /// 屏幕模式Image
    /// </summary>
    public IImage? ScreenModeImage
    {
        get => _screenModeImage;
        set => this.RaiseAndSetIfChanged(ref _screenModeImage, value);
    }

    /// <summary>
    /// 屏幕模式面板是否可见
    /// </summary>
    public bool IsScreenModePanelVisible
    {
        get => _isScreenModePanelVisible;
        set => this.RaiseAndSetIfChanged(ref _isScreenModePanelVisible, value);
    }

    /// <summary>
    /// 屏幕模式按钮是否可用
    /// </summary>
    public bool IsScreenModeButtonValid
    {
        get => _isScreenModeButtonValid;
        set => this.RaiseAndSetIfChanged(ref _isScreenModeButtonValid, value);
    }

    /// <summary>
    /// 跨屏按钮是否可用
    /// </summary>
    public bool IsCrossScreenButtonValid
    {
        get => _isCrossScreenButtonValid;
        set => this.RaiseAndSetIfChanged(ref _isCrossScreenButtonValid, value);
    }

    /// <summary>
    /// 是否为联屏教学模式
    /// </summary>
    public bool IsMultiTeachingMode { get; private set; }

    /// <summary>
    /// Raw "mode" string from the teaching-info payload, compared against Dual and Triple in
    /// RefreshButtonState; null when the payload carries no mode.
    /// </summary>
    public string? MultiTeachingMode { get; private set; }

    /// <summary>
    /// 当可显示数据发生变化时，更新侧边栏显示
    /// </summary>
    public Task UpdateDataAsync()
    {
        // Other devices skip the refresh entirely; the returned task completes at once without
        // waiting for the refresh started here.
        if (HardwareRecognizer.IsFutureModelDevice || HardwareRecognizer.IsMultiDevice)
        {
            _ = RefreshViewAsync();
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// 刷新ViewModel中对应的视图
    /// </summary>
    private async Task RefreshViewAsync()
    {
        // Release runs in the finally block, so a throw between WaitAsync and Release cannot leave
        // every later refresh waiting forever.
        await _initMultiTeachingModeLock.WaitAsync();
        try
        {
            // Future-model devices always show the entry; multi devices decide from the fetched
            // teaching mode; every other device hides it.
            await HardwareRecognizer.DeviceRecognizedTask;
            if (HardwareRecognizer.IsFutureModelDevice)
            {
                IsShow = true;
                RefreshButtonState();
            }
            else if (HardwareRecognizer.IsMultiDevice)
            {
                try
                {
                    var mode = await Apis.Esb.UdiClient.GetStringAsync("/v1/seewomulti_screen/service/info/multi_teachingInfo");
                    Log.Info($"GetMultiTeachingMode {mode}");
                    UpdateIsMultiTeachingMode(mode);
                    RefreshButtonState();
                }
                catch (Exception exception)
                {
                    // On failure IsShow, the teaching mode and the button state keep their
                    // previous values.
                    Log.Error("GetMultiTeachingMode failed", exception);
                }
            }
            else
            {
                IsShow = false;
            }
        }
        finally
        {
            _initMultiTeachingModeLock.Release();
        }
    }
    
    /// <summary>
    /// Parses the teaching mode, derives IsMultiTeachingMode and IsShow from it, and relayouts the
    /// sidebar windows only when the flag flips. Null or empty content leaves all state unchanged,
    /// and a parse error is only logged.
    /// </summary>
    private void UpdateIsMultiTeachingMode(string? content)
    {
        if (string.IsNullOrEmpty(content))
        {
            return;
        }

        try
        {
            var previousValue = IsMultiTeachingMode;
            MultiTeachingMode = JsonConvert.DeserializeObject<JObject>(content)?["mode"]?.Value<string>();
            // Anything but exactly "Single" counts as multi-teaching: {"mode":"Dual"} gives true,
            // {"mode":"Single"} gives false, and a payload without a mode key gives null and
            // therefore true.
            IsMultiTeachingMode = MultiTeachingMode != SingleModeName;
            IsShow = IsMultiTeachingMode;
            // 状态改变时重新设置侧边栏位置大小
            if (IsMultiTeachingMode != previousValue)
            {
                Container.Current.EnsureGet<IWindowManager>().RefreshSideBarWindows();
            }
        }
        catch (Exception ex)
        {
            Log.Error("Deserialize MultiTeachingMode data failed", ex);
        }
    }

    /// <summary>
    /// 根据屏幕数和联屏教学模式刷新按钮状态
    /// </summary>
    private void RefreshButtonState()
    {
        // Read on every call, so the result follows the current display layout rather than a
        // cached count.
        var screenCount = MultiScreensDisplayInfoHelper.GetIwbScreenCount();

        // 非联屏教学模式，需要显示器数大于1才可用
        var buttonValid = true;
        if (IsMultiTeachingMode)
        {
            var mode = MultiTeachingMode;
            // In teaching mode the screen count must match the mode exactly. Dual with 2 screens
            // enables the buttons, but Dual with 3 or Triple with 2 disables them, and any other
            // mode string disables them whatever the count.
            buttonValid = screenCount > 1 && ((mode == DualModeName && screenCount == 2) || (mode == TripleModeName && screenCount == 3));
        }
        else
        {
            buttonValid = screenCount > 1;
        }

        IsScreenModeButtonValid = buttonValid;
        // Both buttons always share one value.
        IsCrossScreenButtonValid = buttonValid;
    }

    /// <summary>
    /// 初始化屏幕显示信息
    /// </summary>
    private async Task InitScreenModeAsync()
    {
        await HardwareRecognizer.DeviceRecognizedTask;
        if (HardwareRecognizer.IsFutureModelDevice || HardwareRecognizer.IsMultiDevice)
        {
            // The extend image and text are shown as defaults before the real mode is known, so
            // the view still has content if the fetch fails or returns an empty body.
            InitImages();
            ScreenModeImage = _extendImage;
            ScreenModeText = Lang.Current.ThreeScreen.Extend;

            await UpdateScreenMode();
        }
    }

    /// <summary>
    /// 初始化图片资源
    /// </summary>
    private void InitImages()
    {
        // The ??= assignments load each bitmap once; later calls reuse the same instances.
        _cloneImage ??= new Bitmap(AssetLoader.Open(new Uri($"{ResourcesPath}CloneMode.png")));
        _extendImage ??= new Bitmap(AssetLoader.Open(new Uri($"{ResourcesPath}ExtendMode.png")));
    }

    /// <summary>
    /// 更新屏幕显示信息
    /// </summary>
    private async Task UpdateScreenMode()
    {
        try
        {
            var content = await Apis.Esb.UdiClient.GetStringAsync("/v1/seewoIfp/screen/currentmode");
            if (string.IsNullOrEmpty(content))
            {
                return;
            }

            // A missing key yields null, which UpdateScreenModeView logs as a warning. A mode that
            // is not a JSON string makes GetValue throw, and the catch below logs it.
            var mode = System.Text.Json.JsonSerializer.Deserialize<JsonObject>(content)?["mode"]?.GetValue<string>();
            UpdateScreenModeView(mode);
        }
        catch (Exception exception)
        {
            Log.Error("UpdateScreenMode Failed.", exception);
        }
    }

    /// <summary>
    /// 更新屏幕显示信息
    /// </summary>
    private void UpdateScreenModeView(string? mode)
    {
        // Property changes are posted to the UI thread because both the fetch path and the
        // notification handlers call this. InitImages runs again here because a notification can
        // arrive before InitScreenModeAsync has loaded the bitmaps.
        Dispatcher.UIThread.InvokeAsync(() =>
        {
            InitImages();
            switch (mode)
            {
                case CloneModeName:
                    IsScreenModePanelVisible = true;
                    ScreenModeImage = _cloneImage;
                    ScreenModeText = Lang.Current.ThreeScreen.Clone;
                    break;
                case ExtendModeName:
                    IsScreenModePanelVisible = true;
                    ScreenModeImage = _extendImage;
                    ScreenModeText = Lang.Current.ThreeScreen.Extend;
                    break;
                // Null or unrecognised modes leave the panel visibility, image and text as they
                // were.
                default:
                    Log.Warn($"UpdateScreenMode Failed.  mode:{mode} ");
                    break;
            }
        });
    }

    /// <summary>
    /// 联屏教学模式改变通知处理函数
    /// </summary>
    private void HandleMultiTeachingMode(string? content)
    {
        Log.Info($"Notify MultiTeachingMode {content}");
        UpdateIsMultiTeachingMode(content);
        // The pushed content is applied at once, and then RefreshViewAsync fetches the same info
        // again under the lock and recomputes the buttons.
        _ = RefreshViewAsync();
    }

    /// <summary>
    /// 屏幕模式变化通知处理函数
    /// </summary>
    private void HandleScreenMode(string? content)
    {
        try
        {
            // Content is taken as non-null; a null or malformed payload throws inside the try and
            // is only logged, so the view keeps its last mode.
            var mode = JsonConvert.DeserializeObject<JObject>(content!)?["mode"]?.Value<string>();
            UpdateScreenModeView(mode);
        }
        catch (Exception ex)
        {
            Log.Error("UdiNotify ScreenMode Failed.", ex);
        }
    }
}
