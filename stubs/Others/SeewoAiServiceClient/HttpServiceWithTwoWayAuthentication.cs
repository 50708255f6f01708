// Replacement of SeewoAiServiceClient: the HTTP client for the computing device's CCS agent endpoints.
namespace SeewoAiServiceClient;

/// <summary>
/// Settings of <see cref="HttpServiceWithTwoWayAuthentication"/>.
/// </summary>
public class HttpServiceConfiguration
{
    public ISeewoAiLogger? Logger { get; set; }
}

/// <summary>
/// HTTP access to the CCS agent. The device's agent asks for mutual TLS; the stand-in agent on loopback serves plain
/// HTTP, so no client certificate is presented here.
/// </summary>
public class HttpServiceWithTwoWayAuthentication
{
    public HttpServiceWithTwoWayAuthentication(HttpServiceConfiguration configuration)
    {
        WebService = new SeewoAiWebService(configuration.Logger);
    }

    public SeewoAiWebService WebService { get; }
}

/// <summary>
/// One shared <see cref="HttpClient"/> that logs every failed request.
/// </summary>
public class SeewoAiWebService
{
    private readonly HttpClient _httpClient;

    internal SeewoAiWebService(ISeewoAiLogger? logger)
    {
        _httpClient = new HttpClient(new LoggingHandler(logger) { InnerHandler = new SocketsHttpHandler() });
    }

    public HttpClient AsHttpClient() => _httpClient;

    private sealed class LoggingHandler(ISeewoAiLogger? logger) : DelegatingHandler
    {
        private static readonly string[] Tags = ["Http"];

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
            CancellationToken cancellationToken)
        {
            try
            {
                var response = await base.SendAsync(request, cancellationToken);
                if (!response.IsSuccessStatusCode)
                {
                    logger?.Error(Tags, $"{request.Method} {request.RequestUri} answered {(int)response.StatusCode}.");
                }
                return response;
            }
            catch (Exception e)
            {
                logger?.Error(Tags, $"{request.Method} {request.RequestUri} failed.", e);
                throw;
            }
        }
    }
}
