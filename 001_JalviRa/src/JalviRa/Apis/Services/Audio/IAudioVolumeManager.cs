/*
 * Reads, sets and watches the system volume and mute state; Init returns a bool that reports
 * success.
 */
using System;
using System.Threading.Tasks;

namespace JalviRa.Apis.Services.Audio;

public interface IAudioVolumeManager
{
    event EventHandler<int>? VolumeChanged;

    event EventHandler<bool>? MuteChanged;

    Task<bool> Init();

    Task<int> GetVolume();

    Task<bool> GetMute();

    Task SetVolume(int volume);

    Task SetMute(bool mute);
}
