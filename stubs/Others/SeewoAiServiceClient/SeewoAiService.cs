// Replacement of SeewoAiServiceClient: the client of the AI computing device's service (CCS agent, service activation).
using SeewoAiServiceClient.Models;

namespace SeewoAiServiceClient;

/// <summary>
/// The AI service, reached over a WebSocket at the address in the environment variable <c>AI_SERVICE_URL</c>
/// (default http://127.0.0.1:17004; the socket is its path "service"). It tells which CCS agent (computing device) is in
/// use and answers the activation status of each service.
/// </summary>
public class SeewoAiService
{
    /// <summary>
    /// The environment variable with the service's address.
    /// </summary>
    private const string ServiceUrlVariable = "AI_SERVICE_URL";

    private const string CCSModule = "CCS";
    private const string CCSAgentChangedEvent = "AgentChanged";
    private const string ActivationService = "Activation";

    private readonly ISeewoAiLogger _logger;

    public SeewoAiService(ISeewoAiLogger logger)
    {
        _logger = logger;
        var address = new UriBuilder(Environment.GetEnvironmentVariable(ServiceUrlVariable) is { Length: > 0 } url
            ? url
            : "http://127.0.0.1:17004");
        address.Scheme = address.Scheme == Uri.UriSchemeHttps ? "wss" : "ws";
        address.Path = "service";
        WebSocketClient = new SeewoAiWebSocketClient(address.Uri, logger);
        WebSocketClient.ConnectionStatusChanged += (_, status) =>
            ConnectionStatusChanged?.Invoke(this, new SeewoAiServiceConnectionStatusChangedEventArgs(status));
        WebSocketClient.EventReceived += OnEventReceived;
    }

    public event EventHandler<SeewoAiServiceConnectionStatusChangedEventArgs>? ConnectionStatusChanged;

    /// <summary>
    /// The CCS agent changed; pushed after <see cref="SubscribeCCSAgentChangedEventAsync"/>.
    /// </summary>
    public event EventHandler<CCSAgentChangedEventArgs>? CCSAgentChanged;

    public SeewoAiWebSocketClient WebSocketClient { get; }

    public Task<SeewoAiServiceExecutionResult> SubscribeCCSAgentChangedEventAsync(bool enable,
        CancellationToken cancellationToken) =>
        WebSocketClient.SubscribeAsync([CCSModule, CCSAgentChangedEvent], enable, cancellationToken);

    /// <summary>
    /// The CCS agent in use; its data is null when there is no computing device.
    /// </summary>
    public Task<SeewoAiServiceExecutionResult<CCSAgentInfo>> GetCurrentCCSAgentAsync(CancellationToken cancellationToken) =>
        WebSocketClient.SendQueryRequestAsync<CCSAgentInfo>([CCSModule, "CurrentAgent"], cancellationToken);

    public Task<SeewoAiServiceExecutionResult<ServiceActivationStatus>> GetServiceActivationStatus(
        GetServiceActivationStatusRequest request, CancellationToken cancellationToken) =>
        WebSocketClient.SendCallRequestAsync<ServiceActivationStatus>(ActivationService, "GetServiceActivationStatus",
            request, cancellationToken);

    /// <summary>
    /// Activates a service; a refused code comes back as a failed result with the service's error code and message.
    /// </summary>
    public Task<SeewoAiServiceExecutionResult<ActivateServiceResult>> ActivateService(ActivateServiceRequest request,
        CancellationToken cancellationToken) =>
        WebSocketClient.SendCallRequestAsync<ActivateServiceResult>(ActivationService, "ActivateService", request,
            cancellationToken);

    private void OnEventReceived(object? sender, SeewoAiServiceEventArgs e)
    {
        if (e.SubEvent != CCSAgentChangedEvent)
        {
            return;
        }
        CCSAgentInfo? agent = null;
        if (e.JsonData is { } json)
        {
            try
            {
                agent = System.Text.Json.JsonSerializer.Deserialize<CCSAgentInfo>(json);
            }
            catch (System.Text.Json.JsonException exception)
            {
                _logger.Error([CCSModule], $"Unreadable agent: {json}", exception);
                return;
            }
        }
        CCSAgentChanged?.Invoke(this, new CCSAgentChangedEventArgs(agent));
    }
}
