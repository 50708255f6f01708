// Stand-in, not the real services: what the maker's web hosts answer, by host and path, from what they were sent.
// The ".test." hosts and "/test/" paths of the test environment are the same stand-ins.
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http;
using QRCoder;

namespace JalviRa.Hosts.Web;

/// <summary>
/// The web stand-ins' state and answers. Control calls (direct to the proxy address):
/// <list type="bullet">
/// <item>GET /_control/qrlogin: the login codes and their states.</item>
/// <item>POST /_control/qrlogin/{scan|confirm|expire|cancel}[?barCode=]: moves a code on (default: the newest);
/// confirm signs in the user in the body (or device.json Web.user) and issues a token. A code expires by itself
/// after <see cref="QrLifetime"/>.</item>
/// <item>POST /_control/tokens (user): issues a token for that user → {"token"}.</item>
/// <item>PUT /_control/pcmodules {"module":bool}; PUT /_control/wallpapers?channel= [{uuid,url,thumbnail,hoverThumbnail}];
/// PUT /_control/agreements [{name,url}]; PUT /_control/update {targetVersionCode,fileSize,updateDesc,downloadUrl} or
/// null; PUT /_control/analysis/rules {...}: what the matching GETs answer.</item>
/// <item>POST /_control/files?host=&amp;name=[&amp;scheme=] (bytes): stores a file → {"url"} served by that host.</item>
/// <item>GET /_control/received[?host=]: the requests received (feedback, uploads, events, test results).</item>
/// </list>
/// </summary>
internal sealed partial class WebServices(HostContext context)
{
    public static readonly TimeSpan QrLifetime = TimeSpan.FromMinutes(5);

    private readonly object _lock = new();
    private readonly Dictionary<string, JsonObject> _users = [];
    private readonly List<QrCode> _codes = [];
    private readonly Dictionary<string, bool> _modules = [];
    private readonly Dictionary<string, JsonArray> _wallpapers = [];
    private readonly Dictionary<string, (string ContentType, byte[] Bytes)> _files = [];
    private readonly HashSet<string> _policies = [];
    private readonly HashSet<string> _accessTokens = [];
    private readonly List<JsonObject> _received = [];
    private JsonArray _agreements = [];
    private JsonObject? _update;
    private JsonObject _rules = [];

    private sealed class QrCode(string barCode, string appName)
    {
        public string BarCode { get; } = barCode;
        public string AppName { get; } = appName;
        public DateTime Created { get; } = DateTime.UtcNow;
        public string State { get; set; } = "Pending";
        public string? Token { get; set; }

        public string CurrentState => State is "Pending" or "Scanned" && DateTime.UtcNow - Created > QrLifetime ? "Expired" : State;
    }

    private sealed record Reply(int Status, JsonNode? Json, byte[]? Bytes = null, string ContentType = "application/json");

    public async Task HandleAsync(HttpContext http)
    {
        var host = http.Request.Host.Host.ToLowerInvariant().Replace(".test.", ".");
        var path = http.Request.Path.Value ?? "/";
        var reply = host is "127.0.0.1" or "localhost"
            ? await ControlAsync(http.Request, path)
            : await ServeAsync(http.Request, host, path.Replace("/test/", "/"));
        http.Response.StatusCode = reply.Status;
        http.Response.ContentType = reply.ContentType;
        await http.Response.Body.WriteAsync(reply.Bytes ?? System.Text.Encoding.UTF8.GetBytes(reply.Json?.ToJsonString() ?? "null"));
    }

    private async Task<Reply> ServeAsync(HttpRequest request, string host, string path)
    {
        var get = HttpMethods.IsGet(request.Method);
        var query = request.Query;
        if (get && path.StartsWith("/_files/"))
        {
            lock (_lock)
            {
                return _files.TryGetValue(host + path, out var file) ? new Reply(200, null, file.Bytes, file.ContentType) : Missing(host, path);
            }
        }
        switch (host, get, path)
        {
            case ("id.edu-platform.example", true, "/api/v1/qrlogin/code"):
                return CreateQrCode(query["appName"].ToString());
            case ("id.edu-platform.example", true, "/api/v1/qrlogin/state"):
                lock (_lock)
                {
                    return _codes.Find(c => c.BarCode == query["barCode"]) is { } code
                        ? new Reply(200, new JsonObject { ["statusCode"] = 200, ["data"] = new JsonObject { ["state"] = code.CurrentState, ["token"] = code.Token } })
                        : new Reply(404, new JsonObject { ["statusCode"] = 404, ["message"] = "barcode not found" });
                }
            case ("id.edu-platform.example", false, "/api/v1/user/token/check"):
                var user = UserOf((await ReadJsonAsync(request))?["token"]?.GetValue<string>());
                return user is null
                    ? new Reply(401, new JsonObject { ["statusCode"] = 401, ["message"] = "token not accepted" })
                    : new Reply(200, new JsonObject { ["statusCode"] = 200, ["message"] = "", ["data"] = new JsonObject { ["user"] = user.DeepClone() } });
            case ("account.edu-platform.example", true, "/seewo-account/api/v2/auth/exchange"):
                return UserOf(request.Headers["x-auth-token"]) is { } holder
                    ? new Reply(200, new JsonObject { ["statusCode"] = 200, ["message"] = "", ["data"] = new JsonObject { ["token"] = Issue(holder) } })
                    : new Reply(401, new JsonObject { ["statusCode"] = 401, ["message"] = "token not accepted", ["data"] = null });
            case ("edu.edu-platform.example", true, "/api/v1/pcmodule/check"):
                if (UserOf(request.Headers["token"].FirstOrDefault() ?? request.Cookies["x-auth-token"]) is null)
                {
                    return new Reply(401, new JsonObject { ["statusCode"] = 401, ["code"] = 4001, ["message"] = "auth failed" });
                }
                var modules = new JsonObject();
                lock (_lock)
                {
                    foreach (var name in query["modules"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries))
                    {
                        modules[name] = new JsonObject { ["name"] = name, ["enable"] = _modules.GetValueOrDefault(name) };
                    }
                }
                return new Reply(200, new JsonObject { ["statusCode"] = 200, ["code"] = 0, ["message"] = "", ["data"] = modules });
            case ("ifpd.edu-platform.example", true, "/ifpd-basic-service/api/basic/wallpaper/v1/list"):
                lock (_lock)
                {
                    var result = new JsonObject { ["result"] = _wallpapers.GetValueOrDefault(request.Headers["x-auth-channel"].ToString())?.DeepClone() ?? new JsonArray() };
                    return new Reply(200, new JsonObject { ["statusCode"] = 200, ["message"] = "", ["data"] = result.ToJsonString() });
                }
            case ("api.contoso.example", true, "/iac/app/access_token"):
                if (string.IsNullOrEmpty(query["appid"]) || string.IsNullOrEmpty(query["secret"]))
                {
                    return new Reply(400, new JsonObject { ["code"] = 400, ["message"] = "appid and secret are required" });
                }
                var accessToken = Guid.NewGuid().ToString("N");
                lock (_lock)
                {
                    _accessTokens.Add(accessToken);
                }
                return new Reply(200, new JsonObject { ["code"] = 0, ["data"] = new JsonObject { ["accessToken"] = accessToken, ["expiresIn"] = 7200 } });
            case ("feedback.contoso.example", false, _) when FeedbackPath().IsMatch(path):
                bool accepted;
                lock (_lock)
                {
                    accepted = _accessTokens.Contains(request.Headers["access-token"].ToString());
                }
                if (!accepted)
                {
                    return new Reply(401, new JsonObject { ["status"] = 401, ["message"] = "access token not accepted" });
                }
                return new Reply(200, new JsonObject { ["status"] = 0, ["message"] = "ok", ["data"] = new JsonObject { ["id"] = Record(host, request, await ReadJsonAsync(request)) } });
            case ("cstore.example", true, "/cstore/api/v2/uploadPolicy"):
                var policy = Guid.NewGuid().ToString("N");
                lock (_lock)
                {
                    _policies.Add(policy);
                }
                return new Reply(200, new JsonObject
                {
                    ["code"] = 0,
                    ["data"] = new JsonObject
                    {
                        ["policyList"] = new JsonArray(new JsonObject
                        {
                            ["uploadUrl"] = "https://cstore.example/cstore/api/v2/upload",
                            ["formFields"] = new JsonObject { ["appId"] = query["appId"].ToString(), ["policy"] = policy },
                            ["headerFields"] = new JsonObject { ["x-cstore-policy"] = policy },
                        }),
                    },
                });
            case ("cstore.example", false, "/cstore/api/v2/upload"):
                return await UploadAsync(request, host);
            case ("update.example", true, "/api/v1/update"):
                lock (_lock)
                {
                    var newer = _update is not null && IsNewer(_update["targetVersionCode"]?.ToString(), query["versionCode"].ToString());
                    var answer = newer ? (JsonObject)_update!.DeepClone() : new JsonObject();
                    answer["hasUpdate"] = newer;
                    return new Reply(200, answer);
                }
            case ("account.vendor.example", true, "/account/api/v2/userAgreement/agree/IfpSetting"):
                lock (_lock)
                {
                    return new Reply(200, new JsonObject { ["statusCode"] = 200, ["message"] = "", ["data"] = _agreements.DeepClone() });
                }
            case ("analysis.example", true, "/api/admin/device/related-resource"):
                lock (_lock)
                {
                    return new Reply(200, new JsonObject { ["code"] = 0, ["message"] = "", ["data"] = _rules.DeepClone() });
                }
            case ("analysis.example", false, "/api/device/pc/upload/environment/detection/result"):
            case ("telemetry.example", false, _):
                Record(host, request, await ReadJsonAsync(request));
                return new Reply(200, new JsonObject { ["code"] = 0, ["message"] = "success" });
        }
        return Missing(host, path);
    }

    private Reply CreateQrCode(string appName)
    {
        var code = new QrCode(Guid.NewGuid().ToString("N"), appName);
        lock (_lock)
        {
            _codes.Add(code);
        }
        using var data = new QRCodeGenerator().CreateQrCode($"https://id.edu-platform.example/qrlogin?barCode={code.BarCode}", QRCodeGenerator.ECCLevel.M);
        var png = new PngByteQRCode(data).GetGraphic(8);
        return new Reply(200, new JsonObject
        {
            ["statusCode"] = 200,
            ["message"] = "",
            ["data"] = new JsonObject { ["barCode"] = code.BarCode, ["qrImage"] = Convert.ToBase64String(png) },
        });
    }

    private async Task<Reply> UploadAsync(HttpRequest request, string host)
    {
        var form = await request.ReadFormAsync();
        var file = form.Files["file"];
        var bytes = new MemoryStream();
        if (file is not null)
        {
            await file.CopyToAsync(bytes);
        }
        lock (_lock)
        {
            if (!_policies.Contains(form["policy"].ToString()) || file is null)
            {
                return new Reply(403, new JsonObject { ["code"] = 403, ["message"] = "no issued policy or no file" });
            }
            var id = Guid.NewGuid().ToString("N");
            var path = $"/_files/{id}/{Uri.EscapeDataString(file.FileName)}";
            _files[host + path] = (file.ContentType ?? "application/octet-stream", bytes.ToArray());
            var fileKey = $"{form["appId"]}/{id}";
            var url = $"https://{host}{path}";
            Record(host, request, new JsonObject { ["fileKey"] = fileKey, ["fileName"] = file.FileName, ["length"] = bytes.Length, ["downloadUrl"] = url });
            return new Reply(200, new JsonObject { ["code"] = 0, ["message"] = "", ["data"] = new JsonObject { ["fileKey"] = fileKey, ["downloadUrl"] = url } });
        }
    }

    private async Task<Reply> ControlAsync(HttpRequest request, string path)
    {
        var query = request.Query;
        if (HttpMethods.IsPost(request.Method) && path == "/_control/files")
        {
            var bytes = new MemoryStream();
            await request.Body.CopyToAsync(bytes);
            var host = query["host"].ToString().ToLowerInvariant();
            var file = $"/_files/{Guid.NewGuid():N}/{Uri.EscapeDataString(query["name"].ToString())}";
            lock (_lock)
            {
                _files[host + file] = (request.ContentType ?? "application/octet-stream", bytes.ToArray());
            }
            return new Reply(200, new JsonObject { ["url"] = $"{(string.IsNullOrEmpty(query["scheme"]) ? "https" : query["scheme"].ToString())}://{host}{file}" });
        }

        var body = await ReadJsonAsync(request);
        lock (_lock)
        {
            switch (request.Method, path)
            {
                case ("GET", "/_control/qrlogin"):
                    return new Reply(200, new JsonArray(_codes.Select(c => (JsonNode)new JsonObject
                    {
                        ["barCode"] = c.BarCode, ["appName"] = c.AppName, ["state"] = c.CurrentState, ["created"] = c.Created,
                    }).ToArray()));
                case ("POST", "/_control/qrlogin/scan" or "/_control/qrlogin/confirm" or "/_control/qrlogin/expire" or "/_control/qrlogin/cancel"):
                    var code = string.IsNullOrEmpty(query["barCode"]) ? _codes.LastOrDefault() : _codes.Find(c => c.BarCode == query["barCode"]);
                    if (code is null || code.CurrentState is not ("Pending" or "Scanned"))
                    {
                        return new Reply(409, new JsonObject { ["message"] = "no such code waiting" });
                    }
                    var step = path[(path.LastIndexOf('/') + 1)..];
                    if (step == "confirm")
                    {
                        if ((body ?? context.Device["Web"]?["user"])?.DeepClone() is not JsonObject signedIn)
                        {
                            return new Reply(400, new JsonObject { ["message"] = "give the user in the body (or Web.user in device.json)" });
                        }
                        code.Token = Issue(signedIn);
                    }
                    code.State = step switch { "scan" => "Scanned", "confirm" => "Confirmed", "expire" => "Expired", _ => "Cancelled" };
                    return new Reply(200, new JsonObject { ["barCode"] = code.BarCode, ["state"] = code.State, ["token"] = code.Token });
                case ("POST", "/_control/tokens") when body is JsonObject tokenUser:
                    return new Reply(200, new JsonObject { ["token"] = Issue(tokenUser) });
                case ("PUT", "/_control/pcmodules") when body is JsonObject modules:
                    foreach (var (name, enable) in modules)
                    {
                        _modules[name] = enable?.GetValue<bool>() == true;
                    }
                    return new Reply(200, body);
                case ("PUT", "/_control/wallpapers") when body is JsonArray wallpapers:
                    _wallpapers[query["channel"].ToString()] = wallpapers;
                    return new Reply(200, body.DeepClone());
                case ("PUT", "/_control/agreements") when body is JsonArray agreements:
                    _agreements = agreements;
                    return new Reply(200, body.DeepClone());
                case ("PUT", "/_control/update"):
                    _update = body as JsonObject;
                    return new Reply(200, body?.DeepClone());
                case ("PUT", "/_control/analysis/rules") when body is JsonObject rules:
                    _rules = rules;
                    return new Reply(200, body.DeepClone());
                case ("GET", "/_control/received"):
                    var host = query["host"].ToString();
                    return new Reply(200, new JsonArray(_received.Where(r => host.Length == 0 || r["host"]!.ToString() == host)
                        .Select(r => r.DeepClone()).ToArray()));
            }
        }
        return Missing("control", path);
    }

    private string Issue(JsonObject user)
    {
        var token = Guid.NewGuid().ToString("N");
        lock (_lock)
        {
            _users[token] = user;
        }
        return token;
    }

    private JsonObject? UserOf(string? token)
    {
        lock (_lock)
        {
            return token is null ? null : _users.GetValueOrDefault(token);
        }
    }

    private int Record(string host, HttpRequest request, JsonNode? body)
    {
        lock (_lock)
        {
            _received.Add(new JsonObject
            {
                ["host"] = host,
                ["method"] = request.Method,
                ["path"] = request.Path.Value,
                ["query"] = request.QueryString.Value,
                ["body"] = body?.DeepClone(),
            });
            return _received.Count;
        }
    }

    internal static async Task<JsonNode?> ReadJsonAsync(HttpRequest request)
    {
        var text = await new StreamReader(request.Body).ReadToEndAsync();
        try
        {
            return text.Length == 0 ? null : JsonNode.Parse(text);
        }
        catch (System.Text.Json.JsonException)
        {
            return JsonValue.Create(text);
        }
    }

    private static bool IsNewer(string? target, string current)
        => Version.TryParse(target, out var t) && Version.TryParse(current, out var c) ? t > c : target is not null && target != current;

    private static Reply Missing(string host, string path)
        => new(404, new JsonObject { ["message"] = $"no stand-in answers {host}{path}" });

    [GeneratedRegex("^/api/product/[^/]+/feedback$")]
    private static partial Regex FeedbackPath();
}
