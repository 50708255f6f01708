/*
 * Picks a volume backend once, at construction: PulseAudio on Linux, WASAPI on Windows, and none
 * on any other OS. Every method and event subscription is then forwarded to that backend. On an
 * unsupported OS, adding or removing an event handler does nothing, but every method throws
 * through EnsureRealManager.
 */
using System.Runtime.InteropServices;
using JalviRa.Apis.Services.Audio.PulseAudio;
using JalviRa.Apis.Services.Audio.Wasapi;

namespace JalviRa.Apis.Services.Audio;

public class AudioVolumeManager : IAudioVolumeManager
{
    /// <summary>
    /// Null when the OS is neither Linux nor Windows; it is readonly, so it never changes after the
    /// constructor.
    /// </summary>
    private readonly IAudioVolumeManager? _realManager;

    public AudioVolumeManager()
    {
        _realManager = OperatingSystem.IsLinux() ? new PulseAudioVolumeManager() :
            OperatingSystem.IsWindows() ? new WasapiAudioManager() : null;
    }

    /// <summary>
    /// 系统的整体音量值发生了变化，值为当前的音量，值为 0~100
    /// </summary>
    public event EventHandler<int>? VolumeChanged
    {
        add
        {
            // On an unsupported platform the handler is dropped without error, unlike the methods
            // below, which throw.
            if (_realManager is not null)
            {
                _realManager.VolumeChanged += value;
            }
        }
        remove
        {
            if (_realManager is not null)
            {
                _realManager.VolumeChanged -= value;
            }
        }
    }

    /// <summary>
    /// 获取或设置音频扬声器是静音状态
    /// </summary>
    public event EventHandler<bool>? MuteChanged
    {
        add
        {
            // Same null guard as VolumeChanged, so mute subscriptions are also ignored without
            // error when no backend exists.
            if (_realManager != null)
            {
                _realManager.MuteChanged += value;
            }
        }
        remove
        {
            if (_realManager != null)
            {
                _realManager.MuteChanged -= value;
            }
        }
    }

    /// <summary>
    /// 初始化音频管理器
    /// </summary>
    /// <returns>初始化是否成功</returns>
    public Task<bool> Init() => EnsureRealManager().Init();

    /// <summary>
    /// 获取是否静音
    /// </summary>
    /// <returns>是否静音</returns>
    public Task<bool> GetMute() => EnsureRealManager().GetMute();

    /// <summary>
    ///  获取系统音量
    /// </summary>
    /// <returns>当前系统音量大小</returns>
    public Task<int> GetVolume() => EnsureRealManager().GetVolume();

    /// <summary>
    /// 设置音量静音
    /// </summary>
    /// <param name="mute">是否静音</param>
    public Task SetMute(bool mute) => EnsureRealManager().SetMute(mute);

    /// <summary>
    /// 设置系统音量
    /// </summary>
    /// <param name="volume">音量大小，0-100</param>
    public Task SetVolume(int volume) => EnsureRealManager().SetVolume(volume);

    /// <summary>
    /// Every public method reaches the backend only through here; the exception message includes
    /// the OS description.
    /// </summary>
    private IAudioVolumeManager EnsureRealManager()
    {
        if (_realManager is null)
        {
            throw new PlatformNotSupportedException($"This platform {RuntimeInformation.OSDescription} is not supported.");
        }
        return _realManager;
    }
}
