/*
 * Groups the backlight and volume view models for the side bar and decides whether their area is
 * shown, from the device generation and from MainConfiguration. SetIsShow writes the choice back
 * to that configuration.
 */
using ReactiveUI;
using System.Threading.Tasks;
using JalviRa.Utils;

namespace JalviRa.UI.SideBars.ViewModels.BacklightVolume;

/// <summary>
/// 亮度和音量
/// </summary>
public class BacklightVolumeViewModel : JalviRa.Framework.Mvvm.ServiceViewModel, JalviRa.UI.Core.ISideBarDataProvider
{
    private bool _isShow;
    public bool IsShow
    {
        get => _isShow;
        private set => this.RaiseAndSetIfChanged(ref _isShow, value);
    }

    /// <summary>
    /// 设置是否显示亮度和音量区域，并同步到配置
    /// </summary>
    /// <param name="isShow"></param>
    public void SetIsShow(bool isShow)
    {
        IsShow = isShow;
        JalviRa.Apis.Esb.AppConfigurator.Of<MainConfiguration>().ShowBacklightVolume = isShow;
    }

    /// <summary>
    /// The update is started but not awaited, so a caller using the interface does not wait for the
    /// volume and backlight reads.
    /// </summary>
    System.Threading.Tasks.Task JalviRa.UI.Core.ISideBarDataProvider.UpdateDataAsync()
    {
        UpdateDataAsync();
        return System.Threading.Tasks.Task.CompletedTask;
    }

    public async Task UpdateDataAsync()
    {
        // Devices older than generation 6 hide the area and never query backlight or volume.
        if (!HardwareRecognizer.IsGeneration6OrLaterDevice)
        {
            IsShow = false;
            return;
        }

        // Generation 8 devices follow the saved setting; every other generation 6 or later device
        // always shows the area.
        IsShow = !HardwareRecognizer.IsGeneration8Device
                 || JalviRa.Apis.Esb.AppConfigurator.Of<MainConfiguration>().ShowBacklightVolume;

        // Both updates start before the await, so they run concurrently.
        var taskVol = Volume.UpdateDataAsync();
        var taskBk = Backlight.UpdateDataAsync();

        await Task.WhenAll(taskVol, taskBk);
    }

    public BacklightViewModel Backlight { get; } = new();

    public VolumeViewModel Volume { get; } = new();
}
