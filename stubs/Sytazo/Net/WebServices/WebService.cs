// Replacement of Sytazo.Net.WebServices (the maker's REST client): sends Sytazo.Net.Http requests with HttpClient to
// a host, after its request filters; the system proxy settings (HTTP_PROXY, HTTPS_PROXY, NO_PROXY) apply.
using System.Net;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Sytazo.Net.Http;

namespace Sytazo.Net.WebServices;

/// <summary>
/// Where a web service sends its requests and keeps its files.
/// </summary>
public class WebServiceSettings
{
    public string? CachePath { get; set; }

    public string? Host { get; set; }
}

/// <summary>
/// A client of one web host. Relative request paths are joined to <see cref="Host"/>.
/// </summary>
public class WebService
{
    /// <summary>
    /// Shared by every web service, as HttpClient is meant to be; cookies travel in the requests, not in a jar.
    /// </summary>
    internal static readonly HttpClient Http = new(new SocketsHttpHandler { UseCookies = false });

    private readonly List<BasicHttpRequestFilter> _filters = [];

    public WebService() : this(new WebServiceSettings())
    {
    }

    public WebService(WebServiceSettings settings)
    {
        Host = settings.Host ?? "";
    }

    public string Host { get; set; }

    protected void AddRequestFilter(BasicHttpRequestFilter filter) => _filters.Add(filter);

    public Task<TResponse> GetAsync<TResponse>(HttpRequest request) where TResponse : HttpResponse, new()
        => SendAsync<TResponse>(request, RequestMethods.Get);

    public Task<TResponse> PostAsync<TResponse>(HttpRequest request) where TResponse : HttpResponse, new()
        => SendAsync<TResponse>(request, RequestMethods.Post);

    private Task<TResponse> SendAsync<TResponse>(HttpRequest request, RequestMethods method) where TResponse : HttpResponse, new()
    {
        foreach (var filter in _filters)
        {
            filter.Filter(request);
        }

        var attribute = request.GetType().GetCustomAttribute<RequestAttribute>();
        method = attribute?.Method ?? method;
        var path = string.IsNullOrEmpty(request.Url) ? attribute?.Path ?? "" : request.Url;
        var url = path.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || path.StartsWith("https://", StringComparison.OrdinalIgnoreCase)
            ? path
            : JoinUrl(Host, path);
        var fields = request.GetDataMembers().ToList();
        HttpContent? content = null;
        if (method == RequestMethods.Post)
        {
            content = new StringContent(JsonConvert.SerializeObject(fields.ToDictionary(f => f.Name, f => f.Value)),
                Encoding.UTF8, "application/json");
        }
        else if (fields.Count > 0)
        {
            var query = string.Join("&", fields.Select(f => $"{Uri.EscapeDataString(f.Name)}={Uri.EscapeDataString(ToQueryValue(f.Value))}"));
            url += (url.Contains('?') ? "&" : "?") + query;
        }

        var message = new HttpRequestMessage(new HttpMethod(method.ToString().ToUpperInvariant()), url) { Content = content };
        request.CopyHeadersTo(message);
        return SendAsync<TResponse>(message);
    }

    /// <summary>
    /// Sends <paramref name="message"/> and never throws: failures go to <see cref="HttpResponse.Error"/>.
    /// </summary>
    internal static async Task<TResponse> SendAsync<TResponse>(HttpRequestMessage message) where TResponse : HttpResponse, new()
    {
        var response = new TResponse { Url = message.RequestUri?.ToString() ?? "" };
        try
        {
            using (message)
            using (var reply = await Http.SendAsync(message).ConfigureAwait(false))
            {
                response.StatusCode = reply.StatusCode;
                response.Html = await reply.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (reply.Headers.TryGetValues("Set-Cookie", out var setCookies))
                {
                    var jar = new CookieContainer();
                    foreach (var setCookie in setCookies)
                    {
                        jar.SetCookies(message.RequestUri!, setCookie);
                    }
                    response.Cookies = jar.GetCookies(message.RequestUri!);
                }
                if (!reply.IsSuccessStatusCode)
                {
                    response.Error = new HttpRequestException($"{(int)reply.StatusCode} {reply.ReasonPhrase}", null, reply.StatusCode);
                }
            }
            if (response is JsonResponse json && !string.IsNullOrWhiteSpace(response.Html))
            {
                json.Parse(response.Html);
            }
        }
        catch (Exception e)
        {
            response.Error ??= e;
        }
        return response;
    }

    private static string JoinUrl(string host, string path)
        => path.Length == 0 ? host : $"{host.TrimEnd('/')}/{path.TrimStart('/')}";

    private static string ToQueryValue(object value) => value switch
    {
        bool b => b ? "true" : "false",
        IFormattable f => f.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
        _ => value.ToString() ?? "",
    };
}
