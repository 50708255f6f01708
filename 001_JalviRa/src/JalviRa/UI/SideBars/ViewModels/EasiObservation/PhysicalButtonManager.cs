/*
 * Process-wide singleton that keeps the physical-button registration in step with whether
 * EasiObservation should show and is installed. It re-checks whenever the installed-app list
 * changes. It also posts light-status changes over UdiClient on generation 7 and 8 devices. A
 * heartbeat posts every two seconds while the light status is non-zero and stops when it returns
 * to zero. A lock guards the timer so repeated starts keep at most one.
 */
using System.Text.Json;
using System.Timers;
using JalviRa.Apis.Services.EasiObservation;
using JalviRa.Utils;
using JalviRa.Utils.Apps;
using static JalviRa.Apis.Esb;

namespace JalviRa.UI.SideBars.ViewModels.EasiObservation;

public class PhysicalButtonManager
{
    /// <summary>
    /// Null means no heartbeat is running, and it is only read or replaced under _heartBeatLocker.
    /// </summary>
    private System.Timers.Timer? _heartBeatTimer;
    private readonly object _heartBeatLocker = new();
    private const string AppCodeOnLinux = "com.seewo.jalvira";
    private const string AppCodeOnWindows = "ResidentSideBar_EasiObservation";

    private PhysicalButtonManager()
    {
        // The subscription is never detached in this class.
        InstalledAppsManager.Instance.InstalledAppsChanged += OnInstalledAppsChanged;
    }

    public static PhysicalButtonManager Instance { get; } = new();

    public void UpdatePhysicalButtonRegisterInfo()
    {
        // Unregisters if either check fails: the feature is hidden or not installed.
        if (!EasiObservationHelper.NeedShowEasiObservation || !EasiObservationHelper.IsEasiObservationInstalled())
        {
            DotNetCampus.Logging.Log.Info("[EasiObservation] UnregisterPhysicalButtonInfo. ");
            EasiObservationHelper.UnregisterPhysicalButtonInfo();
            return;
        }

        DotNetCampus.Logging.Log.Info("[EasiObservation] RegisterPhysicalButtonInfo. ");
        EasiObservationHelper.RegisterPhysicalButtonInfo();
    }

    /// <summary>
    /// Status 0 posts the change and stops the heartbeat. Any other value, including negatives,
    /// posts and then starts it.
    /// </summary>
    public void TryChangePhysicalLightStatus(int lightStatus)
    {
        if (!EasiObservationHelper.NeedShowEasiObservation)
        {
            return;
        }

        // 课堂助手的物理按键只适配了 7 代和 8 代设备
        if (!HardwareRecognizer.IsGeneration7Device && !HardwareRecognizer.IsGeneration8Device)
        {
            return;
        }

        var udiClient = Apis.Esb.UdiClient;
        const string urlPath = "/v1/seewoIfp/controlLight/changeLightStatus";
        var jsonContent = JsonSerializer.Serialize(new ChangeLightStatusInfo
        {
            AppCode = GetAppCode(),
            LightStatus = lightStatus
        }, SeewoIfpContext.Default.ChangeLightStatusInfo);
        // The returned task is not awaited, so the heartbeat change below runs without waiting on
        // this request.
        udiClient.PostAsync(urlPath, jsonContent);

        if (lightStatus == 0)
        {
            StopHeartBeat();
        }
        else
        {
            StartHeartBeat();
        }
    }

    private void OnInstalledAppsChanged(object? sender, EventArgs e)
    {
        UpdatePhysicalButtonRegisterInfo();
    }

    private void StartHeartBeat()
    {
        lock (_heartBeatLocker)
        {
            // Repeated non-zero statuses reuse the existing timer instead of stacking extra ones.
            if (_heartBeatTimer is not null)
            {
                return;
            }

            // AutoReset defaults to true, so Elapsed fires every two seconds on a thread-pool
            // thread until stopped.
            _heartBeatTimer = new System.Timers.Timer(TimeSpan.FromSeconds(2));
            _heartBeatTimer.Elapsed += HeartBeatTimerOnElapsed;
            _heartBeatTimer.Start();
        }
    }

    private void StopHeartBeat()
    {
        lock (_heartBeatLocker)
        {
            if (_heartBeatTimer is not null)
            {
                _heartBeatTimer.Elapsed -= HeartBeatTimerOnElapsed;
                _heartBeatTimer.Stop();
                _heartBeatTimer.Dispose();
                // Resetting the field to null lets a later StartHeartBeat create a fresh timer.
                _heartBeatTimer = null;
            }
        }
    }

    /// <summary>
    /// Posts only the app code, keeping the device informed that the app is still alive.
    /// </summary>
    private void HeartBeatTimerOnElapsed(object? sender, ElapsedEventArgs e)
    {
        var udiClient = Apis.Esb.UdiClient;
        const string urlPath = "/v1/seewoIfp/controlLight/appHeartbeat";
        var jsonContent = JsonSerializer.Serialize(new HeartBeatInfo
        {
            AppCode = GetAppCode(),
        }, SeewoIfpContext.Default.HeartBeatInfo);
        udiClient.PostAsync(urlPath, jsonContent);
    }

    private string GetAppCode()
    {
        // Any non-Windows system gets the Linux app code.
        return OperatingSystem.IsWindows() ? AppCodeOnWindows : AppCodeOnLinux;
    }
}
