/*
 * Reads and writes the master volume and mute state of the default render endpoint through WASAPI
 * COM interfaces, and offers static helpers for the volume of a single process's audio session.
 * Each operation obtains fresh COM objects from GetMasterVolumeObject or GetVolumeObject and
 * releases them in finally blocks, so no COM reference is kept between calls. Changes are detected
 * by polling: the constructor starts a timer whose callback raises MuteChanged on every tick and
 * VolumeChanged only when the level moves. Callers see volume on a 0–100 scale, while the COM
 * calls use scalars from 0.0 to 1.0.
 */
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Audio.Wasapi.PInvoke;
using Guid = System.Guid;

namespace JalviRa.Apis.Services.Audio.Wasapi;

[SupportedOSPlatform("windows")]
public class WasapiAudioManager : IAudioVolumeManager
{
    /// <summary>
    /// Holding the timer in a field keeps the polling timer referenced for as long as this manager
    /// is.
    /// </summary>
    private Timer? _timer;

    /// <summary>
    /// Last volume reported by the timer, on the 0–100 scale. It starts at 0, so a first poll that
    /// reads 0 raises no event, while a poll that reads -1 (no device) does.
    /// </summary>
    private float _volumeCache;

    /// <summary>
    /// 系统的整体音量值发生了变化，值为当前的音量，值为 0~100
    /// </summary>
    public event EventHandler<int>? VolumeChanged;

    /// <summary>
    /// 获取或设置音频扬声器是静音状态
    /// </summary>
    public event EventHandler<bool>? MuteChanged;

    public WasapiAudioManager()
    {
        // A due time of 0 makes the first poll run at once; later polls run every 700 ms on
        // thread-pool threads, so the events fire off the subscriber's thread.
        _timer = new Timer(UpdateTimerCallBack, null, TimeSpan.FromMilliseconds(0), TimeSpan.FromMilliseconds(700));
    }

    /// <summary>
    /// Needs no setup, because polling already began in the constructor.
    /// </summary>
    public Task<bool> Init() => Task.FromResult(true);

    /// <summary>
    /// The cast truncates, so a scalar of 0.456 becomes 45.6 and then 45; with no device the result
    /// is -1.
    /// </summary>
    public Task<int> GetVolume() => Task.FromResult((int)GetMasterVolume());

    /// <summary>
    /// Also returns false when no default device could be obtained.
    /// </summary>
    public Task<bool> GetMute() => Task.FromResult(GetMasterVolumeMute());

    public Task SetVolume(int volume)
    {
        // Here 30 becomes 30f, and SetMasterVolume divides it to 0.3. Values outside 0–100 are not
        // clamped.
        SetMasterVolume((float)volume);
        return Task.CompletedTask;
    }

    public Task SetMute(bool mute)
    {
        SetMasterVolumeMute(mute);
        return Task.CompletedTask;
    }

    #region Pinvoke

    /// <summary>
    /// 获取主音量值
    /// </summary>
    /// <returns>主音量值</returns>
    private static float GetMasterVolume()
    {
        IAudioEndpointVolume? masterVol = null;
        try
        {
            masterVol = GetMasterVolumeObject();
            if (masterVol == null)
            {
                // -1 is the sentinel for no device, and GetVolume passes it through unchanged.
                return -1f;
            }

            masterVol.GetMasterVolumeLevelScalar(out var level);
            return level * 100f;
        }
        finally
        {
            if (masterVol != null)
            {
                // Releasing in finally drops the COM reference even if the getter throws.
                Marshal.ReleaseComObject(masterVol);
            }
        }
    }

    /// <summary>
    /// Get Mute state of Master Volume
    /// </summary>
    private static bool GetMasterVolumeMute()
    {
        IAudioEndpointVolume? masterVol = null;
        try
        {
            masterVol = GetMasterVolumeObject();
            if (masterVol == null)
            {
                return false;
            }

            masterVol.GetMute(out var isMuted);
            return isMuted;
        }
        finally
        {
            if (masterVol != null)
            {
                Marshal.ReleaseComObject(masterVol);
            }
        }
    }

    /// <summary>
    /// Set Master Volume
    /// </summary>
    /// <param name="newLevel">new level</param>
    private static void SetMasterVolume(float newLevel)
    {
        IAudioEndpointVolume? masterVol = null;
        try
        {
            masterVol = GetMasterVolumeObject();
            if (masterVol == null)
            {
                return;
            }

            // Guid.Empty is passed as the event-context argument of the COM call.
            masterVol.SetMasterVolumeLevelScalar(newLevel / 100f, Guid.Empty);
        }
        finally
        {
            if (masterVol != null)
            {
                Marshal.ReleaseComObject(masterVol);
            }
        }
    }

    /// <summary>
    /// Set Step Master Volume
    /// </summary>
    /// <param name="stepAmount">volume change amount</param>
    /// <returns>after volume</returns>
    public static float StepMasterVolume(float stepAmount)
    {
        // Works in percent: a stepAmount of 10 from a level of 0.95 gives 1.05, which is clamped
        // to 1.0, so the method returns 100. A step of -30 from 0.2 clamps to 0 and returns 0.
        IAudioEndpointVolume? masterVol = null;
        try
        {
            masterVol = GetMasterVolumeObject();
            if (masterVol == null)
            {
                return -1f;
            }

            var newStep = stepAmount / 100f;
            masterVol.GetMasterVolumeLevelScalar(out var currentLevel);
            var newLevel = currentLevel + newStep;

            newLevel = Math.Min(1f, newLevel);
            newLevel = Math.Max(0f, newLevel);
            masterVol.SetMasterVolumeLevelScalar(newLevel, Guid.Empty);
            return newLevel * 100;
        }
        finally
        {
            if (masterVol != null)
            {
                Marshal.ReleaseComObject(masterVol);
            }
        }
    }

    /// <summary>
    /// Set Mute state of Master Volume
    /// </summary>
    /// <param name="isMuted">new state</param>
    private static void SetMasterVolumeMute(bool isMuted)
    {
        IAudioEndpointVolume? masterVol = null;
        try
        {
            //Instantiate an Endpoint Volume object
            masterVol = GetMasterVolumeObject();
            if (masterVol == null)
            {
                return;
            }

            masterVol.SetMute(isMuted, Guid.Empty);
        }
        finally
        {
            if (masterVol != null)
            {
                Marshal.ReleaseComObject(masterVol);
            }
        }
    }

    /// <summary>
    /// Toggle Mute state of Master Volume
    /// </summary>
    public static bool ToggleMasterVolumeMute()
    {
        IAudioEndpointVolume? masterVol = null;
        try
        {
            masterVol = GetMasterVolumeObject();
            if (masterVol == null)
            {
                // With no device this returns false, the same value as a successful toggle to
                // unmuted.
                return false;
            }

            masterVol.GetMute(out var state);
            masterVol.SetMute(!state, Guid.Empty);
            // Returns the new state, computed from the value read just before the write.
            return !state;
        }
        finally
        {
            if (masterVol != null)
            {
                Marshal.ReleaseComObject(masterVol);
            }
        }
    }

    /// <summary>
    /// Get the Master Volume IAudioEndpointVolume instance
    /// </summary>
    private static IAudioEndpointVolume? GetMasterVolumeObject()
    {
        // Creates a device enumerator, takes the default render endpoint for the multimedia role,
        // and activates IAudioEndpointVolume on it. The device and the enumerator are released in
        // the finally block, but the returned object belongs to the caller, who must release it.
        // Any exception is logged and turned into null.
        IMMDeviceEnumerator? deviceEnumerator = null;
        IMMDevice? speakers = null;
        try
        {
            deviceEnumerator = (IMMDeviceEnumerator)new MMDeviceEnumerator();
            deviceEnumerator.GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia, out speakers);

            if (speakers == null)
            {
                Log.Info("没有可用设备");
                return null;
            }
            var volId = typeof(IAudioEndpointVolume).GUID;
            // The interface ID is read from the COM interface type's GUID attribute.
            speakers.Activate(ref volId, 0, IntPtr.Zero, out var o);
            return (IAudioEndpointVolume)o;
        }
        catch (Exception ex)
        {
            Log.Info($"得到系统音量异常：{ex}");
            return null;
        }
        finally
        {
            if (speakers != null)
            {
                Marshal.ReleaseComObject(speakers);
            }

            if (deviceEnumerator != null)
            {
                Marshal.ReleaseComObject(deviceEnumerator);
            }
        }
    }

    /// <summary>
    /// Returns null when no session matches pid; otherwise it returns the session's scalar
    /// multiplied to 0–100, after releasing the COM object.
    /// </summary>
    public static float? GetApplicationVolume(int pid)
    {
        var volume = GetVolumeObject(pid);
        if (volume == null)
        {
            return null;
        }

        volume.GetMasterVolume(out var level);
        Marshal.ReleaseComObject(volume);
        return level * 100;
    }

    public static bool? GetApplicationMute(int pid)
    {
        var volume = GetVolumeObject(pid);
        if (volume == null)
        {
            return null;
        }

        volume.GetMute(out bool mute);
        Marshal.ReleaseComObject(volume);
        return mute;
    }

    public static void SetApplicationVolume(int pid, float level)
    {
        var volume = GetVolumeObject(pid);
        if (volume == null)
        {
            return;
        }

        var guid = Guid.Empty;
        // level is on the 0–100 scale, so 50 is sent as 0.5.
        volume.SetMasterVolume(level / 100, ref guid);
        Marshal.ReleaseComObject(volume);
    }

    public static void SetApplicationMute(int pid, bool mute)
    {
        var volume = GetVolumeObject(pid);
        if (volume == null)
        {
            return;
        }

        var guid = Guid.Empty;
        volume.SetMute(mute, ref guid);
        Marshal.ReleaseComObject(volume);
    }

    /// <summary>
    /// Walks the audio sessions on the default render device and returns the first session whose
    /// process ID equals pid, queried for ISimpleAudioVolume. It returns null when the endpoint
    /// lookup fails, when no session matches, or when the query fails. Exceptions other than the
    /// logged HRESULT failure propagate to the caller. The caller owns the returned object.
    /// </summary>
    private static ISimpleAudioVolume? GetVolumeObject(int pid)
    {
        IMMDeviceEnumerator? deviceEnumerator = null;
        IAudioSessionEnumerator? sessionEnumerator = null;
        IAudioSessionManager2? mgr = null;
        IMMDevice? device = null;

        try
        {
            // get the speakers (1st render + multimedia) device
            deviceEnumerator = (IMMDeviceEnumerator)new MMDeviceEnumerator();

            var hr = deviceEnumerator.GetDefaultAudioEndpoint(EDataFlow.eRender,
                ERole.eMultimedia, out device);
            if (hr != 0)
            {
                Log.Error($"[Wasapi] 获取默认音频设备失败，错误码 {hr}");
                return null;
            }

            // activate the session manager. we need the enumerator
            var iidIAudioSessionManager2 = typeof(IAudioSessionManager2).GUID;
            device.Activate(ref iidIAudioSessionManager2, 0, IntPtr.Zero, out var o);
            mgr = (IAudioSessionManager2)o;
            mgr.GetSessionEnumerator(out sessionEnumerator);

            // find the session we want to adjust
            sessionEnumerator.GetCount(out var sessionCount);
            // Stays null when the loop finds no matching session.
            ISimpleAudioVolume result = null!;

            for (var i = 0; i < sessionCount; i++)
            {
                IAudioSessionControl2? session2Ctrl = null;

                try
                {
                    // get the IAudioSessionControl2 interface of the session
                    // we will use this to determine whether the session is 
                    // the one we are interested in.
                    sessionEnumerator.GetSession(i, out session2Ctrl);

                    // determine the process id
                    session2Ctrl.GetProcessId(out var matchPid);
                    if (matchPid == pid)
                    {
                        // this is our guy, now if a volume object is requested
                        // gather the simple audio volume interface and return it.
                        result = session2Ctrl as ISimpleAudioVolume;

                        break;
                    }
                }
                finally
                {
                    // Releases every session object except the one returned, whose reference
                    // passes to the caller.
                    if (session2Ctrl != null && !ReferenceEquals(session2Ctrl, result))
                    {
                        Marshal.ReleaseComObject(session2Ctrl);
                    }
                }
            }

            return result;
        }
        finally
        {
            // cleanup and return
            if (sessionEnumerator != null)
            {
                Marshal.ReleaseComObject(sessionEnumerator);
            }

            if (mgr != null)
            {
                Marshal.ReleaseComObject(mgr);
            }

            if (device != null)
            {
                Marshal.ReleaseComObject(device);
            }

            if (deviceEnumerator != null)
            {
                Marshal.ReleaseComObject(deviceEnumerator);
            }
        }
    }

    #endregion

    /// <summary>
    /// Runs on every tick. The mute event fires whether or not the state changed; the volume event
    /// fires only when the value differs from the cached float.
    /// </summary>
    private void UpdateTimerCallBack(object? state)
    {
        var master = GetMasterVolumeMute();
        MuteChanged?.Invoke(null, master);

        var volume = GetMasterVolume();
        // A cached 45.6 and a new reading of 45.6 return early; a new reading of 46.0 updates the
        // cache and raises 46.
        if (Math.Abs(_volumeCache - volume) < 0.0001)
        {
            return;
        }

        _volumeCache = volume;
        // The event carries the truncated int while the cache keeps the float, so readings of 45.2
        // and then 45.7 each raise an event with the value 45.
        VolumeChanged?.Invoke(null, (int)volume);
    }
}
