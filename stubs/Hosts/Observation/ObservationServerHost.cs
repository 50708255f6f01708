// Stand-in for the classroom-observation server, not the real one: the IPC peer EasiObservation_Server_IPC_V1 that the
// side bar asks for the entry, the environment and recordings, and that notifies the side bar. It records nothing; its
// answers follow from what it was asked (a started recording, the time since) and from what a control set.
using dotnetCampus.Ipc.IpcRouteds.DirectRouteds;

namespace JalviRa.Hosts.Observation;

/// <summary>
/// The observation server. Answers are <c>{success, errorCode, message, data}</c>. StartRecord with a token starts a
/// recording of at most device.json's maxDurationMinutes; when that time is up the recording ends and the side bar is
/// told RecordingTimeoutToExit. StopRecord ends it with the statistics of the recorded time. While a recording runs,
/// GetDisasterRecoverySaveInfo gives it back to a side bar that restarted. <see cref="NotifyAsync"/> (or
/// <c>JalviRa.Hosts observation-server notify &lt;path&gt; [json]</c>) sends a notification to the side bar.
/// </summary>
public sealed class ObservationServerHost : IStandInHost
{
    public const string ServerPeerName = "EasiObservation_Server_IPC_V1";
    public const string SidebarPeerName = "EasiObservation_Sidebar_IPC_V1";

    /// <summary>
    /// The control route: <c>{path, body}</c> is sent on to the side bar as a notification.
    /// </summary>
    internal const string NotifyControlPath = "StandIn/Notify";

    private readonly object _locker = new();
    private readonly HashSet<string> _reportedUsers = [];
    private JsonIpcDirectRoutedProvider? _provider;
    private Recording? _recording;

    // The device's facts, from device.json "observation": whether the side bar shows the entry and its tag ("lite" for
    // the lite entry); the devices' state (0 all usable, 1 partly: a recording starts with the error code, 2 not
    // usable: a recording is refused with it); the longest recording, and the shortest that gets a report (seconds).
    private bool _entryEnabled;
    private string? _entryTag;
    private int _environmentState;
    private int _environmentErrorCode;
    private int _maxDurationMinutes;
    private int _minimumReportedSeconds;

    public Task StartAsync(HostContext context, CancellationToken cancellationToken)
    {
        var device = context.Device["observation"]!;
        _entryEnabled = device["entryEnabled"]!.GetValue<bool>();
        _entryTag = (string?)device["entryTag"];
        _environmentState = device["environmentState"]!.GetValue<int>();
        _environmentErrorCode = device["environmentErrorCode"]!.GetValue<int>();
        _maxDurationMinutes = device["maxDurationMinutes"]!.GetValue<int>();
        _minimumReportedSeconds = device["minimumReportedSeconds"]!.GetValue<int>();
        _provider = new JsonIpcDirectRoutedProvider(ServerPeerName);
        _provider.AddRequestHandler<object?, object>("CheckEntryStatus",
            _ => Task.FromResult(Answer(true, 0, null, new { enable = _entryEnabled, tag = _entryTag })));
        _provider.AddRequestHandler<object?, object>("CheckEnvironmentAvailability",
            _ => Task.FromResult(Answer(true, _environmentState, null, _environmentErrorCode)));
        _provider.AddRequestHandler<StartRecordRequest?, object>("StartRecord", r => Task.FromResult(StartRecord(r)));
        _provider.AddRequestHandler<object?, object>("StopRecord", _ => Task.FromResult(StopRecord()));
        _provider.AddRequestHandler<object?, object>("GetDisasterRecoverySaveInfo",
            _ => Task.FromResult(GetDisasterRecoverySaveInfo()));
        _provider.AddRequestHandler<NotifyControlRequest, object>(NotifyControlPath, async request =>
        {
            await NotifyAsync(request.Path, request.Body);
            return Answer(true, 0, null, null);
        });
        _provider.StartServer();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Sends a notification to the side bar: UpdateHealthStatus <c>{Health, ErrorCode, Message}</c>, OnSwitchAccount
    /// <c>{Uid, LoginTime}</c> or RecordingTimeoutToExit (which also ends the recording).
    /// </summary>
    public async Task NotifyAsync(string path, object? body)
    {
        if (path == "RecordingTimeoutToExit")
        {
            lock (_locker)
            {
                _recording?.Timeout.Dispose();
                _recording = null;
            }
        }
        var sidebar = await _provider!.GetAndConnectClientAsync(SidebarPeerName).WaitAsync(TimeSpan.FromSeconds(10));
        await sidebar.NotifyAsync(path, body);
    }

    public ValueTask DisposeAsync()
    {
        lock (_locker)
        {
            _recording?.Timeout.Dispose();
            _recording = null;
        }
        _provider?.IpcProvider.Dispose();
        return ValueTask.CompletedTask;
    }

    private object StartRecord(StartRecordRequest? request)
    {
        if (string.IsNullOrEmpty(request?.Token))
        {
            // 0x40: the session has expired, log in again.
            return Answer(false, 0x40, "No token: log in first.", null);
        }
        if (_environmentState == 2)
        {
            return Answer(false, _environmentErrorCode, "The devices are not usable.", new { environmentalState = 2 });
        }
        lock (_locker)
        {
            if (_recording is null)
            {
                var timeout = new Timer(_ => _ = NotifyAsync("RecordingTimeoutToExit", null), null,
                    TimeSpan.FromMinutes(_maxDurationMinutes), Timeout.InfiniteTimeSpan);
                _recording = new Recording(Guid.NewGuid().ToString("N"), request.Token, request.UserId,
                    DateTimeOffset.UtcNow, _maxDurationMinutes, timeout);
            }
            return Answer(true, _environmentState == 1 ? _environmentErrorCode : 0, null, new
            {
                classId = _recording.ClassId,
                strategyEventId = (string?)null,
                environmentalState = _environmentState,
                maxDuration = _recording.MaxDuration,
                startUtcTime = _recording.Start.ToUnixTimeMilliseconds(),
            });
        }
    }

    private object StopRecord()
    {
        Recording recording;
        bool isNewUser;
        lock (_locker)
        {
            if (_recording is null)
            {
                // 0x60: the class ended abnormally (here: none was recording).
                return Answer(false, 0x60, "No recording to stop.", null);
            }
            recording = _recording;
            _recording = null;
            isNewUser = _reportedUsers.Add(recording.UserId ?? "");
        }
        recording.Timeout.Dispose();
        var totalSeconds = (long)(DateTimeOffset.UtcNow - recording.Start).TotalSeconds;
        // Nothing is heard here, so the speech figures stay 0; no report page exists for a stand-in class.
        return Answer(true, 0, null, new
        {
            isNewUser,
            theMinimumRequiredTimeOfReportGenerated = _minimumReportedSeconds,
            algorithmData = new
            {
                speechWordCount = 0,
                speechTotalTime = 0,
                speechRate = 0,
                totalTime = totalSeconds,
                landingShowUrl = (string?)null,
            },
        });
    }

    private object GetDisasterRecoverySaveInfo()
    {
        lock (_locker)
        {
            return _recording is not { } recording
                ? Answer(true, 0, null, null)
                : Answer(true, 0, null, new
                {
                    userInfo = new { userId = recording.UserId, UserToken = recording.Token },
                    classInfo = new
                    {
                        classId = recording.ClassId,
                        maxDuration = recording.MaxDuration,
                        startUtcTime = recording.Start.ToUnixTimeMilliseconds(),
                    },
                });
        }
    }

    private static object Answer(bool success, int errorCode, string? message, object? data) =>
        new { success, errorCode, message, data };

    private sealed record Recording(string ClassId, string Token, string? UserId, DateTimeOffset Start, int MaxDuration,
        Timer Timeout);

    private sealed class StartRecordRequest
    {
        public string? Token { get; set; }

        public string? UserId { get; set; }
    }

    internal sealed class NotifyControlRequest
    {
        public string Path { get; set; } = "";

        public object? Body { get; set; }
    }
}
