// Replacement of Sytazo.Udi.Service (services that a program offers through the board's local UDI device daemon):
// a service names its routes in GET /v1/udi/service/requests?route=...; the daemon sends each request for them on that
// server-sent-event stream (type: the path, id: the request id, data: the body), and the service answers with
// POST /v1/udi/service/response/{id}.
using System.Net.ServerSentEvents;

namespace Sytazo.Udi.Service;

/// <summary>
/// Serving requests from the daemon on a <see cref="UdiClient"/>.
/// </summary>
public static class UdiServiceExtensions
{
    /// <summary>
    /// Has the daemon pass every request for one of <paramref name="routes"/> to <paramref name="handler"/>, for the
    /// life of the program (the stream is reopened when the daemon restarts).
    /// </summary>
    public static void AddServiceHandler(this UdiClient udiClient, IEnumerable<string> routes,
        Action<UdiServiceRequest> handler)
    {
        var query = string.Join("&", routes.Select(route => "route=" + Uri.EscapeDataString(route)));
        _ = new UdiEventStream(udiClient.Http, "v1/udi/service/requests?" + query, item => handler(new UdiServiceRequest
        {
            Id = item.EventId ?? string.Empty,
            Request = item.EventType,
            Data = item.Data is { Length: > 0 } data ? data : null,
        }));
    }

    /// <summary>
    /// Sends <paramref name="response"/> (the JSON body, or "") as the answer to <paramref name="request"/>.
    /// </summary>
    public static Task<HttpResponseMessage?> ResponseAsync(this UdiClient udiClient, UdiServiceRequest request,
        string response)
        => udiClient.PostAsync("/v1/udi/service/response/" + Uri.EscapeDataString(request.Id), response);
}
