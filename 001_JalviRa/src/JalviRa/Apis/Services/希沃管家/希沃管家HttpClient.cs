/*
 * Sends HTTP GET requests to a service reached through a configurable base URL and returns the
 * response body as a string. Both versions build the URL by appending a path to the base URL and
 * share one lazily created HttpClient per instance. The second version also adds an app id header
 * and, on every request, a timestamp and an HMAC-SHA256 signature header, and it logs the URL,
 * status and body.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using DotNetCampus.Logging;

namespace JalviRa.Apis.Services.希沃管家;

public class 希沃管家HttpClientV1 : I希沃管家HttpClient
{
    string _baseUrl;
    /// <summary>
    /// The client is created on the first request and then reused for the life of this object.
    /// </summary>
    private readonly Lazy<HttpClient> _httpClient;

    public 希沃管家HttpClientV1(string baseUrl)
    {
        _baseUrl = baseUrl;

        _httpClient = new Lazy<HttpClient>(
            () => new HttpClient(new HttpClientHandler()
            {
                // 处理官方模拟器证书验证
                ClientCertificateOptions = ClientCertificateOption.Manual,
                ServerCertificateCustomValidationCallback = (_, _, _, _) => true,
            }));
    }

    private HttpClient HttpClient => _httpClient.Value;

    public async Task<string> GetAsync(string urlPath)
    {
        // Plain concatenation, so the caller must supply the "/" between the base URL and the
        // path.
        string url = _baseUrl + urlPath;
        // GetStringAsync throws HttpRequestException on a non-success status instead of returning
        // the body.
        return await HttpClient.GetStringAsync(url);
    }
}

internal partial class 希沃管家HttpClientV2 : I希沃管家HttpClient
{
    private string _baseUrl;
    private const string AppId = $"<app-id>";
    private const string Secret = $"<secret>";
    private readonly Lazy<HttpClient> _httpClient;

    public 希沃管家HttpClientV2(string baseUrl)
    {
        _baseUrl = baseUrl;

        _httpClient = new Lazy<HttpClient>(() =>
        {
            var client = new HttpClient(new HttpClientHandler()
            {
                // 处理官方模拟器证书验证
                ClientCertificateOptions = ClientCertificateOption.Manual,
                ServerCertificateCustomValidationCallback = (_, _, _, _) => true,
            });
            client.DefaultRequestHeaders.Add("x-appid", AppId);
            return client;
        });
    }

    private HttpClient HttpClient => _httpClient.Value;

    public async Task<string> GetAsync(string urlPath)
    {
        var url = _baseUrl + urlPath;

        Log.Debug($"[FabrikamServiceAssistant]    get: {url}");

        // 2. 生成时间戳和签名
        var aPPId = AppId;
        var httpMethod = "GET";
        // Unix time in whole seconds as decimal text. The same string is both signed and sent, so
        // the two always match.
        var timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
        // Only urlPath is signed, never the base URL, so the same signature is valid against any
        // host.
        var sign = ComputeSignature(aPPId, httpMethod, urlPath, timestamp, Secret);

        // 3. 构造请求
        using var request = new HttpRequestMessage(HttpMethod.Get, url);
        request.Headers.Add("x-appid", AppId);
        request.Headers.Add("x-timestamp", timestamp);
        request.Headers.Add("x-sign", sign);

        // SendAsync does not throw on an error status, so error bodies are logged and returned
        // like normal results.
        var httpResponseMessage = await HttpClient.SendAsync(request);
        Log.Debug($"[FabrikamServiceAssistant]   code: {httpResponseMessage.StatusCode}");
        string response = await httpResponseMessage.Content.ReadAsStringAsync();
        Log.Info($"[FabrikamServiceAssistant] result: {response}");
        return response;
    }

    private static string ComputeSignature(
        string appId,
        string httpMethod,
        string urlPath,
        string timestamp,
        string secret)
    {
        var md5Timestamp = ReverseMd5(timestamp);

        // The parts are joined with no separators, in this fixed order: app id, method, path,
        // transformed timestamp.
        var signString = appId + httpMethod + urlPath + md5Timestamp;

        var bytes = Encoding.UTF8.GetBytes(signString);
        var keyBytes = Encoding.UTF8.GetBytes(secret);

        using var hmac = new System.Security.Cryptography.HMACSHA256(keyBytes);
        var hashBytes = hmac.ComputeHash(bytes);
        // A SHA-256 HMAC is 32 bytes, which Base64-encodes to a 44-character header value.
        return Convert.ToBase64String(hashBytes);
    }


    /// <summary>
    /// Maps a value from 0 to 15 to a lowercase hex digit. For example, 3 becomes '3', and 11 gives
    /// 11 - 10 + 'a' = 'b'. Inputs above 15 run past 'f'.
    /// </summary>
    internal static char GetValue(int i)
    {
        return (i >= 10 ? (char)(i - 10 + 'a') : (char)(i + '0'));
    }
}
