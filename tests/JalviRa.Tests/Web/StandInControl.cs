using System.Net.Http.Json;
using System.Text.Json.Nodes;

namespace JalviRa.Tests.Web;

/// <summary>
/// The control calls of the web and service-assistant stand-ins (their header comments list them), sent straight to
/// their loopback addresses.
/// </summary>
internal static class StandInControl
{
    private static readonly HttpClient Direct = new(new SocketsHttpHandler
    {
        UseProxy = false,
        SslOptions = { RemoteCertificateValidationCallback = (_, _, _, _) => true },
    });

    public static async Task<JsonNode?> SendAsync(HttpMethod method, Uri host, string pathAndQuery, JsonNode? body = null)
    {
        using var request = new HttpRequestMessage(method, new Uri(host, pathAndQuery))
        {
            Content = body is null ? null : JsonContent.Create(body),
        };
        using var response = await Direct.SendAsync(request);
        response.EnsureSuccessStatusCode();
        var text = await response.Content.ReadAsStringAsync();
        return text.Length == 0 ? null : JsonNode.Parse(text);
    }

    public static async Task<JsonNode?> PostFileAsync(Uri host, string pathAndQuery, byte[] bytes)
    {
        using var response = await Direct.PostAsync(new Uri(host, pathAndQuery), new ByteArrayContent(bytes));
        response.EnsureSuccessStatusCode();
        return JsonNode.Parse(await response.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// The requests the web stand-in received for <paramref name="host"/>.
    /// </summary>
    public static async Task<JsonArray> ReceivedAsync(Uri web, string host)
        => (JsonArray)(await SendAsync(HttpMethod.Get, web, $"/_control/received?host={host}"))!;
}
