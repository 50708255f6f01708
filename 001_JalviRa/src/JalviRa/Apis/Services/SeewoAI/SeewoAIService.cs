/*
 * Wraps a Seewo AI service client and its WebSocket connection to track the active CCS agent, the
 * AI device type and serial number, and the KindLink binding. Connection events drive the state:
 * on connect the agent is subscribed to and fetched and the KindLink binding is refreshed; on
 * disconnect the agent fields are cleared. The HTTP methods call the agent's IoT client endpoints
 * over a two-way-authenticated client and need a non-null CCSAgentInfo first. Activation,
 * class-report checks, DNS-SD lookups and KindLink queries go through the WebSocket client.
 * Changes to the agent or to the KindLink binding both raise ActivationSourceStatusChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using DotNetCampus.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeewoAiServiceClient;
using SeewoAiServiceClient.Models;

namespace JalviRa.Apis.Services.SeewoAI;

public class SeewoAIService : ISeewoAIService
{
    /// <summary>
    /// Created once in the constructor and used for every WebSocket and activation call.
    /// </summary>
    private SeewoAiService _service;
    private HttpServiceWithTwoWayAuthentication _httpService;
    private CCSAgentInfo _ccsAgentInfo;
    private string? _aiDeviceSn;
    /// <summary>
    /// Sent as the AppId in activation requests and in the class-report check payload.
    /// </summary>
    private const string AppId = "Setting";
    /// <summary>
    /// These two fields are written only by UpdateKindLinkBindingInfo and are not cleared when the
    /// connection drops.
    /// </summary>
    private bool _hasKindLinkBound;
    private string? _kindLinkSn;

    public event EventHandler? ActivationSourceStatusChanged;

    public event EventHandler? ServiceConnected;

    public CCSAgentInfo CCSAgentInfo
    {
        get => _ccsAgentInfo;
        private set
        {
            // ReferenceEquals means assigning the same instance does nothing, while a different
            // instance with equal content still logs and raises the event.
            if (!ReferenceEquals(_ccsAgentInfo, value))
            {
                _ccsAgentInfo = value;
                Log.Info($"[SeewoAIService] CCSAgentInfo changed. New Agent is {(_ccsAgentInfo == null ? "null" : System.Text.Json.JsonSerializer.Serialize(_ccsAgentInfo))}");
                try
                {
                    // A handler exception is caught and logged so it cannot escape from the setter
                    // into the connection or agent-change callbacks.
                    ActivationSourceStatusChanged?.Invoke(this, EventArgs.Empty);
                }
                catch (Exception e)
                {
                    Log.Warn("[SeewoAIService] CCSAgentInfoChanged event error.", e);
                }
            }
        }
    }

    public AIDeviceType? AIDeviceType { get; private set; }

    /// <summary>
    /// Prefers the serial number from the CCS agent's "sn" property and falls back to the KindLink
    /// serial number when that is null.
    /// </summary>
    public string? AIDeviceSN => _aiDeviceSn ?? _kindLinkSn;

    public SeewoAiWebSocketClient WebSocketClient => _service.WebSocketClient;

    /// <summary>
    /// DNS-SD service types matched exactly, including the trailing dot, by
    /// CheckHasComputingDeviceAsync to decide that a computing device is present.
    /// </summary>
    private readonly IReadOnlyList<string> _effectiveServiceTypes = new List<string>
    {
        "_edgeBox._tcp.",
        "_edgeBox-df16._tcp.",
        "_edgeBoxAgent._tcp.",
    };

    public SeewoAIService()
    {
        var logger = new SeewoAIServiceLogger();
        _service = new SeewoAiService(logger);
        // Handlers are attached before the WebSocket connect is started below.
        _service.ConnectionStatusChanged += Service_ConnectionStatusChanged;
        _service.CCSAgentChanged += Service_CCSAgentChanged;
        _httpService = new HttpServiceWithTwoWayAuthentication(new HttpServiceConfiguration
        {
            Logger = logger
        });

        // Not awaited, so the constructor returns before the connection is made.
        _service.WebSocketClient.ConnectAsync(CancellationToken.None);
    }

    private void Service_ConnectionStatusChanged(object? sender, SeewoAiServiceConnectionStatusChangedEventArgs e)
    {
        if (e.Status == ConnectionStatus.Connected)
        {
            // The agent fetch runs on a background task, so ServiceConnected can fire before
            // CCSAgentInfo is filled in.
            GetCCSAgentAndWatchChanges();
            this.ServiceConnected?.Invoke(this, EventArgs.Empty);

            // Fire-and-forget; the result shows up later through ActivationSourceStatusChanged
            // when the binding differs.
            _ = UpdateKindLinkBindingInfo();
        }
        else
        {
            // Going through the property setter raises ActivationSourceStatusChanged when an agent
            // was set.
            CCSAgentInfo = null;
            AIDeviceType = null;
            _aiDeviceSn = null;
        }
    }

    private void GetCCSAgentAndWatchChanges()
    {
        _ = Task.Run(async () =>
        {
            await _service.SubscribeCCSAgentChangedEventAsync(true, CancellationToken.None);
            // 先订阅，再获取，避免获取 CCSAgentInfo 的过程中如果发生 CCSAgent 变更则会错过
            var result = await _service.GetCurrentCCSAgentAsync(CancellationToken.None);
            if (result.IsSuccess)
            {
                Log.Info($"[SeewoAIService] GetCurrentCCSAgentAsync. Result is {(result.Data == null ? "null" : "not null")}");
                // Can run at the same time as Service_CCSAgentChanged, since both end up in
                // UpdateCCSAgentInfo.
                UpdateCCSAgentInfo(result.Data);
            }
            else
            {
                Log.Error("[SeewoAIService] GetCurrentCCSAgentAsync error.", result.Exception);
            }
        });
    }

    private void Service_CCSAgentChanged(object? sender, CCSAgentChangedEventArgs e)
    {
        Log.Info($"[SeewoAIService] Service_CCSAgentChanged. New Agent is null: {e.NewAgent == null}");
        UpdateCCSAgentInfo(e.NewAgent);
    }

    private void UpdateCCSAgentInfo(CCSAgentInfo? newAgentInfo)
    {
        if (CCSAgentInfo != newAgentInfo)
        {
            if (newAgentInfo != null)
            {
                // If the name ends with neither suffix, AIDeviceType keeps its earlier value; e.g.
                // "Room-Seewo-DF16" gives DF16.
                switch (newAgentInfo.Name)
                {
                    case string s when s.EndsWith("Seewo-DF15", StringComparison.Ordinal):
                        this.AIDeviceType = Apis.Services.SeewoAI.AIDeviceType.DF15;
                        break;
                    case string s when s.EndsWith("Seewo-DF16", StringComparison.Ordinal):
                        this.AIDeviceType = Apis.Services.SeewoAI.AIDeviceType.DF16;
                        break;
                }

                // Key match ignores case, so "SN" or "Sn" also work; a missing property list or
                // key gives null.
                this._aiDeviceSn = newAgentInfo.Properties?.FirstOrDefault(x => x.Key.Equals("sn", StringComparison.OrdinalIgnoreCase))?.Value;
            }

            // When newAgentInfo is null, AIDeviceType and _aiDeviceSn are left as they were; only
            // the disconnect handler clears them.
            CCSAgentInfo = newAgentInfo;
        }
    }

    public async Task<ComputingDeviceInfo?> GetComputingDeviceInfo()
    {
        if (CCSAgentInfo == null)
        {
            Log.Error("[SeewoAIService] CCSAgentInfo is null when GetComputingDeviceInfo.");
            return null;
        }

        // The endpoint path is appended directly to the agent's service URI with no separator
        // added.
        string requestUri = $"{CCSAgentInfo.GetServiceUri()}api/ccs/service/invoke/iot-client/v1/device/basic_info";

        try
        {
            string response = await _httpService.WebService.AsHttpClient().GetStringAsync(requestUri);
            Log.Info($"[SeewoAIService] GetComputingDeviceInfo response: {response}");
            // Any HTTP, network or JSON error is caught below and turns into null.
            return JsonConvert.DeserializeObject<ComputingDeviceInfo>(response);
        }
        catch (Exception e)
        {
            Log.Error("[SeewoAIService] GetComputingDeviceInfo error.", e);
            return null;
        }
    }

    public async Task<bool?> DoComputingDeviceDomainCheck()
    {
        if (CCSAgentInfo == null)
        {
            Log.Error("[SeewoAIService] CCSAgentInfo is null when DoComputingDeviceDomainCheck.");
            return null;
        }

        string requestUri = $"{CCSAgentInfo.GetServiceUri()}api/ccs/service/invoke/iot-client/v1/network/host_detect";

        try
        {
            string response = await _httpService.WebService.AsHttpClient().GetStringAsync(requestUri);
            Log.Info($"[SeewoAIService] DoComputingDeviceDomainCheck response: {response}");

            JObject responseJson = JObject.Parse(response);
            // Both keys must be JSON arrays; if either is missing or of another type the method
            // falls through and returns null.
            if (responseJson["unreachablePorts"] is JArray unreachablePorts
                && responseJson["unreachableUrls"] is JArray unreachableUrls)
            {
                // For example, empty unreachablePorts with unreachableUrls ["a"] gives false; both
                // empty gives true.
                return unreachablePorts.Count == 0 && unreachableUrls.Count == 0;
            }
        }
        catch (Exception e)
        {
            Log.Error("[SeewoAIService] DoComputingDeviceDomainCheck error.", e);
        }
        return null;
    }

    public async Task<int?> DoComputingDeviceUploadTest()
    {
        if (CCSAgentInfo == null)
        {
            Log.Error("[SeewoAIService] CCSAgentInfo is null when DoComputingDeviceUploadTest.");
            return null;
        }

        string requestUri = $"{CCSAgentInfo.GetServiceUri()}api/ccs/service/invoke/iot-client/v1/network/cstore_upload_test";

        try
        {
            var cts = new CancellationTokenSource();
            // After 30 seconds the request is cancelled, the cancellation exception is caught
            // below, and the method returns null.
            cts.CancelAfter(TimeSpan.FromSeconds(30));

            string response = await _httpService.WebService.AsHttpClient().GetStringAsync(requestUri, cts.Token);
            Log.Info($"[SeewoAIService] DoComputingDeviceUploadTest response: {response}");

            JObject responseJson = JObject.Parse(response);
            // A missing "speed" gives null; a value that cannot convert to int throws and is
            // caught.
            return responseJson["speed"]?.Value<int?>();
        }
        catch (Exception e)
        {
            Log.Error("[SeewoAIService] DoComputingDeviceUploadTest error.", e);
        }
        return null;
    }

    public async Task<List<ComputingDeviceSoftwareItem>?> GetComputingDeviceCurrentSoftwareVersions()
    {
        if (CCSAgentInfo == null)
        {
            Log.Error("[SeewoAIService] CCSAgentInfo is null when GetComputingDeviceCurrentSoftwareVersions.");
            return null;
        }

        string requestUri = $"{CCSAgentInfo.GetServiceUri()}api/ccs/service/invoke/iot-client/v1/ota/get_current_versions";

        try
        {
            string response = await _httpService.WebService.AsHttpClient().GetStringAsync(requestUri);
            Log.Info($"[SeewoAIService] GetComputingDeviceInfo response: {response}");

            JObject responseJson = JObject.Parse(response);
            // A missing "code" compares null with 0, which is false, so the result is null rather
            // than an exception.
            if (responseJson?["code"]?.Value<int>() == 0
                && responseJson?["data"] is JArray data)
            {
                return data.ToObject<List<ComputingDeviceSoftwareItem>>();
            }

        }
        catch (Exception e)
        {
            Log.Error("[SeewoAIService] GetComputingDeviceCurrentSoftwareVersions error.", e);
        }
        return null;
    }

    public async Task<ServiceActivationStatus> GetActivateStatus(string key)
    {
        SeewoAiServiceExecutionResult<ServiceActivationStatus> result = await _service.GetServiceActivationStatus(new()
        {
            AppId = AppId,
            ServiceId = key
        }, CancellationToken.None);

        if (result.IsSuccess)
        {
            var status = result.Data;
            // Only logs the inconsistency; the status is still returned unchanged.
            if (status != null && status.Activated && status.ActivationInfo is null)
            {
                Log.Warn("[SeewoAIService] GetActivateStatus returned activated true but ActivationInfo is null.");
            }
            return result.Data;
        }
        else
        {
            Log.Error("[SeewoAIService] GetActivateStatus error", result.Exception);
            // Failure returns null even though the declared return type has no nullable
            // annotation, so callers must check.
            return null;
        }
    }

    public async Task<SeewoAiServiceExecutionResult<ActivateServiceResult>> Activate(string key, string activateCode)
    {
        // The full execution result is returned to the caller whether or not it succeeded; this
        // method only adds logging.
        SeewoAiServiceExecutionResult<ActivateServiceResult> result = await _service.ActivateService(new()
        {
            AppId = AppId,
            ServiceId = key,
            ActivationCode = activateCode,
        }, CancellationToken.None);
        if (result.IsSuccess)
        {
            Log.Info($"[SeewoAIService] Activate result: {JsonConvert.SerializeObject(result.Data)}");
        }
        else
        {
            Log.Error("[SeewoAIService] Activate error", result.Exception);
        }
        return result;
    }

    public async Task<TestClassEffectiveResult?> CheckTestClassEffective(string classId)
    {
        const string apiService = "Feedback";
        const string apiName = "CheckClassReportValidity";

        // classCode is always "test_class"; the passed classId goes in as classroomId.
        var requestData = new
        {
            appId = AppId,
            classCode = "test_class",
            classroomId = classId
        };

        var result = await _service.WebSocketClient.SendCallRequestAsync<TestClassEffectiveResult>(
            apiService,
            apiName,
            requestData,
            CancellationToken.None);

        if (result.IsSuccess)
        {
            return result.Data;
        }
        else
        {
            Log.Error($"[SeewoAIService] CheckTestClassEffective error. ErrorCode: {result.ErrorCode}", result.Exception);
            return null;
        }
    }


    /// <summary>
    /// Shape of the KindLinkBound query result, with JSON names mapped by System.Text.Json
    /// attributes.
    /// </summary>
    internal class KindLinkModuleQueryAvailableData
    {
        [JsonPropertyName("enable")]
        public bool Enable { get; set; }

        [JsonPropertyName("data")]
        public KindLinkBindingInfo BindingInfo { get; set; }
    }

    internal class KindLinkBindingInfo
    {
        [JsonPropertyName("sn")]
        public string Sn { get; init; }
    }

    public bool GetHasKindLink()
    {
        // The refresh is not awaited, so this returns the cached flag from before the refresh
        // finishes; a later call or ActivationSourceStatusChanged shows the new value.
        _ = UpdateKindLinkBindingInfo();
        return this._hasKindLinkBound;
    }

    private async Task UpdateKindLinkBindingInfo()
    {
        // On a failed query Data is null, so the serial number becomes null and the bound flag
        // false, which notifies if they were set before.
        var executionResult = await _service.WebSocketClient.SendQueryRequestAsync<KindLinkModuleQueryAvailableData>(["Modules", "KindLinkBound"], CancellationToken.None);
        var newKindLinkSn = executionResult.Data?.BindingInfo?.Sn;
        var newHasKindLinkBound = executionResult.Data?.Enable ?? false;

        // Notifies only when the serial number or flag actually changed, so repeated identical
        // results raise no event.
        var shouldNotify = this._kindLinkSn != newKindLinkSn || this._hasKindLinkBound != newHasKindLinkBound;

        this._kindLinkSn = newKindLinkSn;
        this._hasKindLinkBound = newHasKindLinkBound;

        if (shouldNotify)
        {
            Log.Info($"[SeewoAIService] KindLink binding status changed. Bound: {this._hasKindLinkBound}, SN: {this._kindLinkSn}");
            ActivationSourceStatusChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Checks from cheapest to costliest: cached KindLink flag, known CCS agent, a DNS-SD query
    /// over the WebSocket, then the KindLink flag again via GetHasKindLink.
    /// </summary>
    public async Task<bool> CheckHasComputingDeviceAsync(CancellationToken token)
    {
        if (_hasKindLinkBound)
        {
            Log.Info("[SeewoAIService] [算力设备查询] KindLink is bound, assuming computing device exists.");
            return true;
        }

        if (CCSAgentInfo is not null)
        {
            Log.Info("[SeewoAIService] [算力设备查询] CCSAgentInfo is not null, assuming computing device exists.");
            return true;
        }

        var dnsServices = await this._service.WebSocketClient.SendQueryRequestAsync<List<DnsServiceInfo>>(["Dnssd", "Services"], token);
        if (dnsServices is not null && dnsServices.IsSuccess)
        {
            if (dnsServices.Data is { Count: > 0 }
                && dnsServices.Data.Any(x => _effectiveServiceTypes.Contains(x.Type)))
            {
                Log.Info("[SeewoAIService] [算力设备查询] Found effective DNS services, assuming computing device exists.");
                return true;
            }
        }

        // GetHasKindLink starts a new binding refresh and reads the cached flag at this point.
        if (GetHasKindLink())
        {
            Log.Info("[SeewoAIService] [算力设备查询] KindLink is bound, assuming computing device exists.");
            return true;
        }

        Log.Info("[SeewoAIService] [算力设备查询] No computing device found.");
        return false;
    }

    /// <summary>
    /// Adapts the client library's logger to DotNetCampus.Logging; tags are joined with commas, so
    /// tags ["ws","call"] log as "[SeewoAIService] [ws,call] message".
    /// </summary>
    private class SeewoAIServiceLogger : ISeewoAiLogger
    {
        public void Error(string[] tags, string message)
        {
            // The tag-only overload passes a null exception to Log.Error.
            Log.Error($"[SeewoAIService] [{String.Join(',', tags)}] {message}", null);
        }

        public void Error(string[] tags, string message, Exception exception)
        {
            Log.Error($"[SeewoAIService] [{String.Join(',', tags)}] {message}", exception);
        }

        public void Info(string[] tags, string message)
        {
            Log.Info($"[SeewoAIService] [{String.Join(',', tags)}] {message}");
        }
    }
}
