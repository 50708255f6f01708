/*
 * Binds the volume and mute state to an IAudioVolumeManager taken from the application container.
 * User changes through the setters are sent to the manager. Manager events are posted to the UI
 * thread and written straight into the backing fields with change notifications, which skips the
 * setters so the values are not sent back. UpdateDataAsync calls Init first, and only reads volume
 * and mute when Init returns true.
 */
using ReactiveUI;
using System;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Threading;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Audio;

namespace JalviRa.UI.SideBars.ViewModels.BacklightVolume;

/// <summary>
/// 音量
/// </summary>
public class VolumeViewModel : ReactiveObject
{
    private IAudioVolumeManager AudioVolumeManager { get; }

    private int _volume;
    public int Volume
    {
        get => _volume;
        set
        {
            // The manager is called even when the value is unchanged.
            this.RaiseAndSetIfChanged(ref _volume, value);
            AudioVolumeManager.SetVolume(value);

            // Any positive volume clears mute through the IsMute setter, which also calls
            // SetMute(false). A volume of 0 leaves the mute state as it is.
            if (value > 0) IsMute = false;
        }
    }

    private bool _isMute;
    public bool IsMute
    {
        get => _isMute;
        set
        {
            this.RaiseAndSetIfChanged(ref _isMute, value);
            AudioVolumeManager.SetMute(value);
        }
    }

    private bool _isVolumeEnabled = true;
    public bool IsVolumeEnabled
    {
        get => _isVolumeEnabled;
        set => this.RaiseAndSetIfChanged(ref _isVolumeEnabled, value);
    }

    public VolumeViewModel()
    {
        AudioVolumeManager = Sytazo.AppHosting.Extensions.DependencyInjection.ServiceExtensions.EnsureGet<IAudioVolumeManager>(Sytazo.AppHosting.Extensions.DependencyInjection.Container.Current);

        AudioVolumeManager.MuteChanged += AudioVolumeManager_MuteChanged;
        AudioVolumeManager.VolumeChanged += AudioVolumeManager_VolumeChanged;
    }

    private void AudioVolumeManager_VolumeChanged(object? sender, int e)
    {
        // The event may arrive off the UI thread, so the update is posted. Writing the field
        // bypasses the setter and avoids calling SetVolume again.
        Dispatcher.UIThread.Post(() => this.RaiseAndSetIfChanged(ref _volume, e, nameof(Volume)));
    }

    private void AudioVolumeManager_MuteChanged(object? sender, bool e)
    {
        Dispatcher.UIThread.Post(() => this.RaiseAndSetIfChanged(ref _isMute, e, nameof(IsMute)));
    }

    public async Task UpdateDataAsync()
    {
        if (Design.IsDesignMode)
        {
            Volume = 30;
            return;
        }

        try
        {
            //初始化音量管理器，获取当前音量和静音状态
            if (await AudioVolumeManager.Init())
            {
                var volume = await AudioVolumeManager.GetVolume();
                // The backing fields are written directly, so these first values are not sent back
                // to the manager.
                this.RaiseAndSetIfChanged(ref _volume, volume, nameof(Volume));

                var isMute = await AudioVolumeManager.GetMute();
                this.RaiseAndSetIfChanged(ref _isMute, isMute, nameof(IsMute));

                // The control is disabled when Init returns false or when any call throws.
                IsVolumeEnabled = true;
            }
            else IsVolumeEnabled = false;
        }
        catch (Exception e)
        {
            IsVolumeEnabled = false;
            Log.Error("[Volume] UpdateDataAsync failed.", e);
        }
    }
}
