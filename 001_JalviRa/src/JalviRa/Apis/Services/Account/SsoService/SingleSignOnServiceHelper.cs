/*
 * Sends a request to a local sign-on server whose port is not fixed, by trying an HTTP host across
 * a range of ports and then an HTTPS host across another. Both public methods share one retry path
 * and differ only in the HTTP method. Each attempt sets the request's Referer and rewrites the
 * shared web service's Host before sending.
 */
using System.Net.Http;
using System.Threading.Tasks;
using System.Net;
using Sytazo.Net.Http;

namespace JalviRa.Apis.Services.Account.SsoService;

class SingleSignOnServiceHelper(Sytazo.Net.WebServices.WebService webService)
{
    /// <summary>
    /// 请求时发送的 Referer
    /// </summary>
    private const string Referer = "https://notes.example";
    private const string HttpsHost = "https://local.id.example";
    private const string HttpHost = "http://local.id.example";
    /// <summary>
    /// Starting ports; each host is tried on this port and up to five ports above it.
    /// </summary>
    private const int HttpPort = 24300;
    private const int HttpsPort = 23300;

    public Task<TResponse> PostAsync<TResponse>(HttpRequest request) where TResponse : HttpResponse, new()
    {
        return RetryPostRequestWithHostAndPort<TResponse>(request, HttpMethod.Post);
    }

    public Task<TResponse> GetAsync<TResponse>(HttpRequest request) where TResponse : HttpResponse, new()
    {
        return RetryPostRequestWithHostAndPort<TResponse>(request, HttpMethod.Get);
    }

    private async Task<TResponse> RetryPostRequestWithHostAndPort<TResponse>
    (HttpRequest request, HttpMethod httpMethod) where TResponse : HttpResponse, new()
    {
        var existedResponse = await RetryPostRequestWithPort<TResponse>(request, httpMethod, HttpHost, HttpPort)
            .ConfigureAwait(false);
        // A response only counts as successful when it is a JsonResponse with status OK; anything
        // else moves on to the HTTPS host.
        if ((existedResponse as JsonResponse)?.StatusCode != HttpStatusCode.OK)
        {
            existedResponse = await RetryPostRequestWithPort<TResponse>(request, httpMethod, HttpsHost, HttpsPort)
                .ConfigureAwait(false);
        }

        // When no attempt succeeds, this is the response from the last HTTPS port, 23305.
        return existedResponse;
    }

    /// <summary>
    /// 请求接口时，重试对应的端口
    /// </summary>
    /// <remarks>
    /// 端口按顺序尝试 24300-24305, 然后 23300-23305
    /// </remarks>
    private async Task<TResponse> RetryPostRequestWithPort<TResponse>
        (HttpRequest request, HttpMethod httpMethod, string host, int port) where TResponse : HttpResponse, new()
    {
        // For example, starting at 24300 gives maxPort 24305, so at most six requests: 24300
        // through 24305.
        var maxPort = port + 5;
        var response = await GetResponseAsync<TResponse>(request, httpMethod, host, port).ConfigureAwait(false);
        while ((response as JsonResponse)?.StatusCode != HttpStatusCode.OK && port < maxPort)
        {
            port++;
            response = await GetResponseAsync<TResponse>(request, httpMethod, host, port).ConfigureAwait(false);
        }

        return response;
    }

    private Task<TResponse> GetResponseAsync<TResponse>(HttpRequest request, HttpMethod httpMethod, string host,
        int port) where TResponse : HttpResponse, new()
    {
        request.Referer = Referer;
        // The host and port are written onto the shared web service just before each send.
        webService.Host = $"{host}:{port}";
        return httpMethod == HttpMethod.Post
            ? webService.PostAsync<TResponse>(request)
            : webService.GetAsync<TResponse>(request);
    }
}
