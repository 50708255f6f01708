/*
 * Maps short iris paths onto UdiClient calls under the "/v1/iris" prefix. Subscriptions encode
 * their JSON body into the path, so ListenIris and UnListenIris must receive equal bodies to
 * address the same handler. GET appends an optional query string, and POST passes the body through
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Udi;

namespace JalviRa.UI.Settings.ViewModels;

internal static class UdiClientExtensions
{
    public const string IrisPrefix = "/v1/iris";

    /// <summary>
    /// The path is prefix + irisPath + "/" + Base64 of the body's UTF-8 JSON, for example
    /// "/v1/iris/wlan/onScan/" followed by the encoded {"id":…,"guid":…}. Key order in the body
    /// therefore changes the path.
    /// </summary>
    public static void ListenIris(this UdiClient udiClient, string irisPath, JsonObject body, Action<string> handler)
    {
        Log.Info($"[ListenIris] {irisPath}");
        var bodyJson = body.ToJsonString();
        var base64Json = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(bodyJson));
        var path = IrisPrefix + irisPath + "/" + base64Json;
        udiClient.AddHandler(path, handler);
    }

    public static void UnListenIris(this UdiClient udiClient, string irisPath, JsonObject body, Action<string> handler)
    {
        Log.Info($"[UnListenIris] {irisPath}");
        var bodyJson = body.ToJsonString();
        var base64Json = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(bodyJson));
        var path = IrisPrefix + irisPath + "/" + base64Json;
        udiClient.RemoveHandler(path, handler);
    }

    public static async Task<JsonObject> GetJsonIrisAsync(this UdiClient udiClient, string irisPath,
        IDictionary<string, string>? query = null)
    {
        // A null or empty query adds nothing; otherwise pairs are joined as they stand, e.g. {a:1,
        // b:2} gives "?a=1&b=2".
        var queryString = query != null && query.Count > 0
            ? $"?{string.Join("&", query.Select(x => $"{x.Key}={x.Value}"))}"
            : string.Empty;
        return await udiClient.GetJsonAsync(IrisPrefix + irisPath + queryString);
    }

    public static async Task<JsonObject> PostJsonIrisAsync(this UdiClient udiClient, string irisPath, JsonObject body)
    {
        return await udiClient.PostJsonAsync(IrisPrefix + irisPath, body);
    }
}
