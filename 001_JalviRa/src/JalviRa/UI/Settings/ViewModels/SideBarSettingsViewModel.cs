/*
 * Backs the sidebar settings page. It loads every installed mini app into SettingsMiniAppViewModel
 * items and keeps the enabled ones in a user-ordered list. From that list it derives a padded
 * preview, and whenever the enabled set changes it writes the enabled order back to the mini app
 * config provider. It also mirrors sidebar panel visibility and class-mode switches into the main
 * window's MainViewModel, which it reaches through the Avalonia application lifetime. Instances
 * come only from CreateInstance, which decides from the board generation how much to load. While
 * an instance is alive it listens for installed-app changes and reloads on the UI thread, so
 * Dispose is needed to unhook it.
 */
using Avalonia;
using Avalonia.Threading;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using static JalviRa.Apis.Esb;
using JalviRa.Apis.Services.Apps.MiniApps;
using JalviRa.Apis.Services.Apps.MiniApps.Configs;
using JalviRa.Apis.Services.DeviceInformation;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Framework.Mvvm;
using JalviRa.Localizations;
using JalviRa.UI.Settings.Views;
using JalviRa.UI.SideBars.ViewModels;
using JalviRa.UI.SideBars.ViewModels.Apps;
using JalviRa.UI.SideBars.ViewModels.SchoolClassroom;
using JalviRa.UI.SideBars.Views.Dialogs;
using JalviRa.UI.Utils;
using JalviRa.Utils;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace JalviRa.UI.Settings.ViewModels;

/// <summary>
/// 侧边栏设置视图模型。
/// </summary>
public class SideBarSettingsViewModel : ViewModelBase, IDisposable
{
    /// <summary>
    /// 每页展示的小应用数量。
    /// </summary>
    private const int MiniAppCountInPage = 12;
    /// <summary> 最多可启用的小应用数量 </summary>
    const int MaxDisplayMiniAppCount = 12 * 2;

    /// <summary>
    /// Holds every loaded item, enabled or not. It is replaced only through AllMiniAppItems, so
    /// MiniAppItems and the preview are rebuilt together with it.
    /// </summary>
    private ImmutableArray<SettingsMiniAppViewModel> _allMiniAppItems = [];

    private IReadOnlyList<SettingsMiniAppViewModel> _miniAppItemsInPreview = [];

    /// <summary>
    /// 可显示在设置预览中的所有已启用小应用。
    /// <para>
    /// 该列表用于排序等功能，因此不受小应用数量超出限制的影响，保留超出部分。
    /// </para>
    /// </summary>
    public ObservableCollection<SettingsMiniAppViewModel> MiniAppItems { get; } = [];

    /// <summary>
    /// IWB 代数。
    /// </summary>
    public IwbGeneration IwbGeneration { get; init; } = IwbGeneration.Unknown;

    /// <summary>
    /// Private, so callers go through CreateInstance. The subscription made here is undone only by
    /// Dispose. If no MainViewModel is reachable yet, nothing is subscribed and installed-app
    /// changes are not followed.
    /// </summary>
    private SideBarSettingsViewModel()
    {
        IsWindows = OperatingSystem.IsWindows();

        var mainViewModel = GetMainViewModel();
        if (mainViewModel is not null)
        {
            mainViewModel.MiniApps.InstalledMiniAppsChanged += MiniAppsOnInstalledMiniAppsChanged;
        }
    }

    /// <summary>
    /// 预览中展示的小应用。
    /// </summary>
    /// <remarks>
    /// 展示时需要进行一部分处理，这里避免额外处理的部分影响原始数据以及排序，新构造生成可用于展示的小应用列表。
    /// <para>
    /// 处理主要为小应用数量超出限制时，移除最后一个应用，并设置超出状态。
    /// </para>
    /// </remarks>
    public IReadOnlyList<SettingsMiniAppViewModel> MiniAppItemsInPreview
    {
        get => _miniAppItemsInPreview;
        private set => this.RaiseAndSetIfChanged(ref _miniAppItemsInPreview, value);
    }

    private bool _isMiniAppOverflow;

    /// <summary>
    /// 获取或设置小应用是否超出限制，默认情况下设置为未超出。
    /// </summary>
    public bool IsMiniAppOverflow
    {
        get => _isMiniAppOverflow;
        private set => this.RaiseAndSetIfChanged(ref _isMiniAppOverflow, value);
    }

    /// <summary>
    /// 所有小应用，包含已启用与未启用的应用。
    /// </summary>
    public ImmutableArray<SettingsMiniAppViewModel> AllMiniAppItems
    {
        get => _allMiniAppItems;
        private set
        {
            // ImmutableArray equality compares the underlying array reference. Each fresh array
            // from GetMiniAppItems therefore still rebuilds everything, and only re-assigning the
            // same array is skipped.
            if (_allMiniAppItems.Equals(value))
                return; // 避免重复设置相同的值

            _allMiniAppItems = value;

            // 根据新的数据源更新程序在预览中展示的小应用。
            MiniAppItems.Clear();
            // Rebuilds the enabled list in saved-config order. Disabled items carry Order -1 and
            // are filtered out here.
            foreach (var item in _allMiniAppItems.Where(x => x.IsEnabled).OrderBy(x => x.Order))
            {
                MiniAppItems.Add(item);
            }
            List<SettingsMiniAppViewModel> temp = FillMiniAppItems();
            MiniAppItemsInPreview = [.. temp];
            // Placeholders count toward this, so the check is against the padded length, not the
            // number of real apps.
            IsMiniAppOverflow = temp.Count > MiniAppCountInPage;

            foreach (var item in _allMiniAppItems)
            {
                // Handlers are attached only after the items are fully built, so the IsEnabled
                // values set in GetMiniAppItems do not trigger them. Each later toggle keeps
                // MiniAppItems, the preview and the saved config in step.
                item.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName != nameof(item.IsEnabled)) return;
                    if (item.IsEnabled)
                    {
                        // At 24 enabled apps the toggle is undone. Setting IsEnabled back to false
                        // re-enters this handler through the else branch. There Remove finds
                        // nothing, and RaiseMiniAppItems rewrites the unchanged config before the
                        // toast is shown.
                        if (MiniAppItems.Count == MaxDisplayMiniAppCount)
                        {
                            item.IsEnabled = false;
                            var TipText = (string)Lang.Current.Toast.UpToTwentyFourMiniAppsMost;
                            var TipColors = TipColor.Blue;

                            // Null when no settings window instance exists; the toast then gets no
                            // screen.
                            var TempTaskBar = SettingsWindow.Instance?.SafeGetScreen();

                            new ToastWindow(TipText, TipColors, TempTaskBar).Show();

                            return;
                        }

                        // A newly enabled app is appended, so it takes the last position in the
                        // saved order.
                        if (!MiniAppItems.Contains(item))
                        {
                            MiniAppItems.Add(item);
                        }
                    }
                    else
                    {
                        MiniAppItems.Remove(item);
                    }

                    // Runs for both enabling and disabling, recomputing the preview and persisting
                    // the new key order.
                    RaiseMiniAppItems();
                };
            }

            // Raised by hand because this setter stores the field directly rather than through
            // RaiseAndSetIfChanged.
            this.RaisePropertyChanged(nameof(AllMiniAppItems));
        }
    }

    /// <summary>
    /// 依赖于 Windows 的功能是否可用？
    /// </summary>
    public bool IsWindows { get; }

    private bool? _isSchoolBind;
    /// <summary>
    /// 是否绑定了班级。
    /// </summary>
    public bool? IsSchoolBind
    {
        get => _isSchoolBind;
        set => this.RaiseAndSetIfChanged(ref _isSchoolBind, value);
    }

    private SchoolInfo? _schoolInfo;

    /// <summary>
    /// 班级信息。
    /// </summary>
    public SchoolInfo? SchoolInfo
    {
        get => _schoolInfo;
        set => this.RaiseAndSetIfChanged(ref _schoolInfo, value);
    }

    private bool _isSimpleMode;

    /// <summary>
    /// 上课模式。
    /// <para>
    /// true 为上课模式,
    /// false 为非上课模式。
    /// </para>
    /// </summary>
    public bool IsSimpleMode
    {
        get => _isSimpleMode;
        set
        {
            this.RaiseAndSetIfChanged(ref _isSimpleMode, value);

            // The main view model is told the value on every assignment, even an unchanged one.
            // CreateGeneration8ViewModel writes the backing field instead, to avoid this while
            // loading.
            var mainViewModel = GetMainViewModel();
            if (mainViewModel is not null)
            {
                mainViewModel.SimpleMode.SetIsSimpleMode(value);
            }
        }
    }
    bool _isObservationRunning;
    public bool IsObservationRunning { get => _isObservationRunning; private set => this.RaiseAndSetIfChanged(ref _isObservationRunning, value); }

    bool _isAiDisplayAssistantVisible;
    public bool IsAiDisplayAssistantVisible { get => _isAiDisplayAssistantVisible; private set => this.RaiseAndSetIfChanged(ref _isAiDisplayAssistantVisible, value); }

    bool _isBasicSettingsVisible;
    public bool IsBasicSettingsVisible
    {
        get => _isBasicSettingsVisible;
        set
        {
            this.RaiseAndSetIfChanged(ref _isBasicSettingsVisible, value);
            // Like the other visibility flags below, each assignment is forwarded to the matching
            // panel of the main view model. The null-conditional skips this when no main view
            // model is reachable.
            GetMainViewModel()?.BacklightVolume.SetIsShow(value);
        }
    }
    bool _isIotSettingsVisible;
    public bool IsIotSettingsVisible
    {
        get => _isIotSettingsVisible;
        set
        {
            this.RaiseAndSetIfChanged(ref _isIotSettingsVisible, value);
            GetMainViewModel()?.Iot.SetIsShow(value);
        }
    }
    bool _isProcessManagerVisible;
    public bool IsProcessManagerVisible
    {
        get => _isProcessManagerVisible;
        set
        {
            this.RaiseAndSetIfChanged(ref _isProcessManagerVisible, value);
            GetMainViewModel()?.ProcessManager.SetIsShow(value);
        }
    }
    bool _isDesktopFileListVisible;
    public bool IsDesktopFileListVisible
    {
        get => _isDesktopFileListVisible;
        set
        {
            this.RaiseAndSetIfChanged(ref _isDesktopFileListVisible, value);
            GetMainViewModel()?.DesktopFiles.SetIsShow(value);
        }
    }

    public void Dispose()
    {
        // Looks the main view model up again to unhook the constructor's handler. If it is no
        // longer reachable, the handler stays attached.
        var mainViewModel = GetMainViewModel();
        if (mainViewModel is not null)
        {
            mainViewModel.MiniApps.InstalledMiniAppsChanged -= MiniAppsOnInstalledMiniAppsChanged;
        }
    }

    /// <summary>
    /// 创建 <see cref="SideBarSettingsViewModel"/>
    /// </summary>
    /// <returns></returns>
    public static async Task<SideBarSettingsViewModel> CreateInstance()
    {
        var iwbGeneration = IWBInfoHelper.GetIWBGeneration();

        var mainViewModel = GetMainViewModel();
        // The main view model is dereferenced directly here, so this needs the main window and its
        // MainViewModel to exist already.
        var isObservationRunning = mainViewModel.SimpleMode.IsObservationRunning;
        // The AI assistant toggle is reported hidden while observation is running, whatever
        // AiDisplay.IsShow says.
        var aiDisplayIsShow = mainViewModel.AiDisplay.IsShow && !isObservationRunning;

        // 非我方支持的机型，我们展示的内容比较简陋。
        switch (iwbGeneration)
        {
            // These generations wait for the mini app list before returning, so the view model
            // arrives populated.
            case IwbGeneration.Unknown:
            case IwbGeneration.Generation5:
            case IwbGeneration.Generation6:
                var viewModel = new SideBarSettingsViewModel()
                {
                    IwbGeneration = iwbGeneration,

                    IsObservationRunning = isObservationRunning,
                    IsAiDisplayAssistantVisible = aiDisplayIsShow,

                    AllMiniAppItems = await GetMiniAppItems(mainViewModel),
                };
                return viewModel;
            // Generation 7 gets only its generation: no mini apps, visibility flags or running
            // states are loaded.
            case IwbGeneration.Generation7:
                return new SideBarSettingsViewModel
                {
                    IwbGeneration = iwbGeneration,
                };

            // Generation 8 returns at once and fills in the mini apps later.
            case IwbGeneration.Generation8:
                return CreateGeneration8ViewModel(iwbGeneration, mainViewModel, isObservationRunning, aiDisplayIsShow);
            default:
                throw new ArgumentOutOfRangeException(nameof(iwbGeneration), iwbGeneration, "非预期的 IWB 代数");
        }
    }

    private void MiniAppsOnInstalledMiniAppsChanged(object? sender, EventArgs e)
    {
        // Posts the reload to the UI thread, where the observable collections are changed. The
        // returned operation is not awaited.
        _ = Dispatcher.UIThread.InvokeAsync(UpdateAsync);
    }

    private static SideBarSettingsViewModel CreateGeneration8ViewModel(IwbGeneration iwbGeneration, MainViewModel mainViewModel, bool isObservationRunning, bool aiDisplayIsShow)
    {
        // Backing fields are written directly so that loading the saved configuration does not
        // echo the values back to the main view model through the property setters.
        var viewModel = new SideBarSettingsViewModel
        {
            IwbGeneration = iwbGeneration,

            IsObservationRunning = isObservationRunning,
            IsAiDisplayAssistantVisible = aiDisplayIsShow,

            _isBasicSettingsVisible = AppConfigurator.Of<MainConfiguration>().ShowBacklightVolume,
            _isIotSettingsVisible = AppConfigurator.Of<MainConfiguration>().ShowIotDevices,
            _isProcessManagerVisible = AppConfigurator.Of<MainConfiguration>().ShowProcessManager,
            _isDesktopFileListVisible = AppConfigurator.Of<MainConfiguration>().ShowDesktopFiles,
            _isSimpleMode = AppConfigurator.Of<MainConfiguration>().IsSimpleMode,
        };
        // The list is loaded off the UI thread and then assigned on it, because the
        // AllMiniAppItems setter changes MiniAppItems and attaches handlers. Until that assignment
        // runs, the lists are empty.
        _ = Task.Run(async () =>
        {
            // 小应用按照配置排序。
            var miniAppItems = await GetMiniAppItems(mainViewModel);
            _ = Dispatcher.UIThread.InvokeAsync(() =>
            {
                viewModel.AllMiniAppItems = miniAppItems;
            });
        });
        return viewModel;
    }

    private static MainViewModel? GetMainViewModel()
    {
        // Returns null unless the app runs with a classic desktop lifetime whose main window is a
        // MainWindow with a MainViewModel as its DataContext.
        return ((Application.Current?.ApplicationLifetime as Avalonia.Controls.ApplicationLifetimes.IClassicDesktopStyleApplicationLifetime)?.MainWindow as MainWindow)?.DataContext as MainViewModel;
    }

    /// <summary>
    /// 重新计算<see cref="MiniAppItemsInPreview"/>的值，并设置<see cref="IsMiniAppOverflow"/>的值。
    /// <para>
    /// 应使用该方法进行刷新，确保超出表现的一致性。
    /// </para>
    /// </summary>
    public void RaiseMiniAppItems()
    {
        // Must run after every change to MiniAppItems, since the preview and the overflow flag are
        // derived from it and not tracked separately.
        List<SettingsMiniAppViewModel> temp = FillMiniAppItems();

        MiniAppItemsInPreview = temp;

        IsMiniAppOverflow = temp.Count > MiniAppCountInPage;

        var miniAppConfigProvider = Container.Current.EnsureGet<IMiniAppConfigProvider>();
        List<string> appKeys = [];
        appKeys.AddRange(MiniAppItems.Select(x => x.AppKey));
        // Saves the keys of every enabled app in MiniAppItems order, including apps with
        // PlatformId 0 that the preview leaves out. This order becomes Order on the next load.
        miniAppConfigProvider.UpdateMiniAppsConfig(ImmutableCollectionsMarshal.AsImmutableArray(appKeys.ToArray()));
    }

    /// <summary>
    /// 填充小应用数组
    /// </summary>
    /// <returns></returns>
    private List<SettingsMiniAppViewModel> FillMiniAppItems()
    {
        // 将来预留更多小应用类型
        List<SettingsMiniAppViewModel> temp = MiniAppItems.Where(m => m.PlatformId != 0).ToList();

        int pageSize = MiniAppsViewModel.ColumnPerPage * MiniAppsViewModel.RowPerPage;

        int toFill;
        // An empty list gets no placeholders, so an empty preview stays empty.
        if (temp.Count == 0)
        {
            toFill = 0;
        }
        else if (temp.Count <= MiniAppsViewModel.ColumnPerPage)
        {
            // A list of up to one row is padded to a full row. If ColumnPerPage were 4, three apps
            // would get one placeholder.
            toFill = MiniAppsViewModel.ColumnPerPage - temp.Count;
        }
        else
        {
            // Beyond one row, the list is padded to the next whole page, and the outer modulo
            // makes an exact multiple need none. With a page of 12, 13 apps give (12 - 1) % 12 =
            // 11, and 24 give (12 - 0) % 12 = 0.
            toFill = (pageSize - (temp.Count % pageSize)) % pageSize;
        }

        for (int i = 0; i < toFill; i++)
        {
            // Placeholders get distinct ids and empty names so they fill grid cells. They are new
            // objects on each call and never enter MiniAppItems or the saved config.
            temp.Add(new SettingsMiniAppViewModel(new PlaceHolderMiniAppInfo()
            {
                Id = $"PlaceHolder_{i}",
                DisplayName = "",
                Name = "",
            }));
        }

        return temp;
    }

    /// <summary>
    /// 还原默认设置。
    /// </summary>
    public async Task Restore()
    {
        // The config is reset first so that the reload below reads the defaults.
        await Container.Current!.EnsureGet<IMiniAppConfigProvider>().RestoreMiniAppsConfigAsync();

        var mainViewModel = GetMainViewModel();
        if (mainViewModel is null)
            throw new InvalidOperationException("MainViewModel is not available.");

        // 小应用按照配置排序。
        var miniAppItems = await GetMiniAppItems(mainViewModel);

        // The new array rebuilds MiniAppItems from the default config. RaiseMiniAppItems is not
        // called here, so nothing is written back.
        AllMiniAppItems = miniAppItems;

        if (IwbGeneration is IwbGeneration.Generation8)
        {
            // Assigned through the setters, so each panel of the main view model is shown again.
            IsBasicSettingsVisible = true;
            IsIotSettingsVisible = true;
            IsProcessManagerVisible = true;
            IsDesktopFileListVisible = true;
        }

        // Forwarded to the main view model on every generation, even where the value was never
        // loaded.
        IsSimpleMode = false;
    }

    /// <summary>
    /// 刷新通用设置。
    /// </summary>
    public async Task UpdateAsync()
    {
        // Unlike Restore, this throws before doing any work if the main view model is missing.
        var mainViewModel = GetMainViewModel() ?? throw new InvalidOperationException("MainViewModel is not available.");
        var schoolClassroomViewModel = mainViewModel.SchoolClassroom;
        IsSchoolBind = schoolClassroomViewModel.IsBind;
        SchoolInfo = schoolClassroomViewModel.Classroom;

        // 更新屏幕感知组件激活状态
        await mainViewModel.MiniApps.UpdateScreenPerceptionActivationStatusAsync();

        // 小应用按照配置排序。
        var miniAppItems = await GetMiniAppItems(mainViewModel);

        // Each call yields a new array, so the setter always rebuilds the lists and subscribes to
        // the new items.
        AllMiniAppItems = miniAppItems;
    }

    /// <summary>
    /// 获取小应用数组
    /// </summary>
    /// <param name="mainViewModel"></param>
    public static async Task<ImmutableArray<SettingsMiniAppViewModel>> GetMiniAppItems(MainViewModel mainViewModel)
    {
        // A null config is treated as empty, which leaves every app disabled.
        var miniAppsConfig = await Container.Current!.EnsureGet<IMiniAppConfigProvider>().GetMiniAppsConfigAsync() ?? ImmutableArray<UdiMiniAppInfo>.Empty;

        // 小应用按照配置排序。
        var miniApps = await mainViewModel.MiniApps.FindAllMiniApps();

        List<SettingsMiniAppViewModel> items = [];
        // Only in-process and local executable mini apps are listed; other kinds are dropped.
        items.AddRange(miniApps.Where(x => x is InProcessMiniAppInfo or LocalExecutableMiniAppInfo).Select(x =>
        {
            // The position in the config decides both values. Config [A, C] with apps A, B and C
            // gives A enabled with Order 0, B disabled with Order -1, and C enabled with Order 1.
            var index = Sytazo.Linq.EnumerableExtensions.FirstIndexOf(miniAppsConfig, config => x.Id == config.AppId);

            return new SettingsMiniAppViewModel(x)
            {
                IsEnabled = index >= 0,
                Order = index,
                PlatformId = x.PlatformId,
            };
        }));

        // Wraps the fresh array without copying; nothing else holds a reference to it.
        return ImmutableCollectionsMarshal.AsImmutableArray(items.ToArray());
    }
}
