/*
 * Builds the side-bar page's child view models and runs data refreshes for them. Refresh requests
 * go through a KeepLastReentrancyTask so only one UpdateDataAsync runs at a time. Each run walks
 * every ISideBarDataProvider found by EnumerateInTreeHierarchy and updates them one after another.
 */
using System;
using System.Threading.Tasks;
using DotNetCampus.Logging;
using dotnetCampus.Threading.Reentrancy;
using JalviRa.Framework.Mvvm;
using JalviRa.UI.Core;
using JalviRa.UI.SideBars.ViewModels.Abroad;
using JalviRa.UI.SideBars.ViewModels.Apps;
using JalviRa.UI.SideBars.ViewModels.BacklightVolume;
using JalviRa.UI.SideBars.ViewModels.EasiObservation;
using JalviRa.UI.SideBars.ViewModels.ProcessManager;
using JalviRa.UI.SideBars.ViewModels.SchoolClassroom;

namespace JalviRa.UI.SideBars.ViewModels;

/// <summary>
/// SideBarPage 使用的数据上下文
/// </summary>
public sealed class MainViewModel : ServiceViewModel
{
    public MainViewModel()
    {
        MiniApps = CreateChild<MiniAppsViewModel>();
        SchoolClassroom = CreateChild<SchoolClassroomViewModel>();
        BacklightVolume = CreateChild<BacklightVolumeViewModel>();
        SimpleMode = CreateChild<SimpleModeViewModel>();
        EasiObservation = CreateChild<EasiObservationViewModel>();
        AiDisplay = CreateChild<AiDisplayViewModel>();
        Iot = CreateChild<IotViewModel>();
        DesktopFiles = CreateChild<DesktopFilesViewModel>();
        ProcessManager = CreateChild<ProcessManagerViewModel>();
        AllApps = CreateChild<AllAppsViewModel>();
        LocalApps = CreateChild<LocalAppsViewModel>();
        HandyTools=CreateChild<HandyToolsViewModel>();
        MultiScreen = CreateChild<MultiScreenModeViewModel>();
        // The delegate ignores its int argument and returns default; the int types only fill the
        // generic signature. Requests that arrive while an update is running are merged, so the
        // latest one triggers the next run.
        _updateDataTask = new KeepLastReentrancyTask<int, int>(async _ =>
        {
            await UpdateDataAsync().ConfigureAwait(false);
            return default;
        }, true);
    }

    public SchoolClassroomViewModel SchoolClassroom { get; }

    public MiniAppsViewModel MiniApps { get; }

    public BacklightVolumeViewModel BacklightVolume { get; }
    
    public HandyToolsViewModel HandyTools { get; }

    public SimpleModeViewModel SimpleMode { get; }

    public AiDisplayViewModel AiDisplay { get; }

    public EasiObservationViewModel EasiObservation { get; }
    
    public IotViewModel Iot { get; }
    public ProcessManagerViewModel ProcessManager { get; }
    public DesktopFilesViewModel DesktopFiles { get; }
    public AllAppsViewModel AllApps { get; }
    public LocalAppsViewModel LocalApps { get; }

    /// <summary>
    /// 多屏模式管理
    /// </summary>
    public MultiScreenModeViewModel MultiScreen { get; }

    /// <summary>
    /// 请求数据更新，如果当前正在更新数据，那么会等待更新进行完毕后再开始下一次更新
    /// </summary>
    /// <returns>数据更新完成将返回</returns>
    public async Task RequestToUpdateDataAsync()
    {
        // The argument is ignored by the delegate; the await returns once the run serving this
        // request has finished, including its trailing one-second delay.
        await _updateDataTask.InvokeAsync(0).ConfigureAwait(false);
    }

    private async Task UpdateDataAsync()
    {
        Log.Trace("[Data] ================ UPDATE ALL DATA BEGIN ================");
        // 查找所有符合条件的数据提供者
        foreach (var provider in EnumerateInTreeHierarchy<ISideBarDataProvider>())
        {
            // Each provider is wrapped separately, so an exception from one is logged and the
            // remaining providers still update.
            try
            {
                await provider.UpdateDataAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Log.Error($"[{provider.GetType().Name}] Update data failed: ", e);
            }
        }
        Log.Trace("[Data] ================  UPDATE ALL DATA END  ================");
        // The delay stays inside the serialized task, so the next queued update and any waiting
        // caller are also held back by this second.
        await Task.Delay(1000);// 更新侧边栏位置的时候，需要额外的一点点时间，否则是会影响展示的动画的，这在 SideBarMenuInteroperation那边做动画设计的时候没有考虑进去。于是把这里的时间稍微增加一点
    }

    private readonly ReentrancyTask<int, int> _updateDataTask;
}
