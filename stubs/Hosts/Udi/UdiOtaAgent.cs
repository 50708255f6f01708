// Stand-in for the board's local UDI device daemon, not the real one: its OTA agent. It answers a POST on
// /v1/ota/{canupdate,download,install}/{app} by a push on the same path, {"data":{newVersion, downloadUrl, fileSize,
// and after a download fileMd5 and localFilePath}}, from the catalogue under "ota" in device.json:
// {"<app>": {"version", "newVersion", "downloadUrl", "fileSize"}}. An app has an update while newVersion differs from
// version; otherwise, or for an app not in the catalogue, the answer is {"data":{}}. A download writes the package
// (fileSize bytes) to a folder of its own; an install downloads if needed, pushes {"progress","state"} on
// /v1/ota/progress/{app}, and then makes newVersion the app's version. Values are passed on as the catalogue has them.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace JalviRa.Hosts.Udi;

/// <summary>
/// The OTA agent of the stand-in device.
/// </summary>
internal sealed class UdiOtaAgent(JsonObject catalogue, Action<string, string> push) : IDisposable
{
    private readonly JsonObject _apps = catalogue.DeepClone().AsObject();
    private readonly DirectoryInfo _downloads = Directory.CreateTempSubdirectory("jalvira-udi-ota-");

    /// <summary>
    /// Starts answering when <paramref name="path"/> is an OTA request; false otherwise.
    /// </summary>
    public bool TryStart(string path)
    {
        if (path.Split('/') is ["", "v1", "ota", ("canupdate" or "download" or "install") and var operation, var app])
        {
            _ = AnswerAsync(path, operation, app);
            return true;
        }
        return false;
    }

    private async Task AnswerAsync(string path, string operation, string app)
    {
        JsonObject data;
        lock (_apps)
        {
            var entry = _apps[app] as JsonObject;
            if (entry?["newVersion"] is not { } newVersion || JsonNode.DeepEquals(newVersion, entry["version"]))
            {
                push(path, """{"data":{}}""");
                return;
            }
            data = new JsonObject
            {
                ["newVersion"] = newVersion.DeepClone(),
                ["downloadUrl"] = entry["downloadUrl"]?.DeepClone(),
                ["fileSize"] = entry["fileSize"]?.GetValue<long>().ToString(),
            };
            if (operation != "canupdate")
            {
                Download(app, data);
            }
        }
        if (operation == "install")
        {
            for (var progress = 0; progress <= 100; progress += 25)
            {
                push($"/v1/ota/progress/{app}", new JsonObject
                {
                    ["progress"] = progress,
                    ["state"] = progress < 100 ? "0" : "1",
                }.ToJsonString());
                await Task.Delay(50);
            }
            lock (_apps)
            {
                _apps[app]!["version"] = data["newVersion"]!.DeepClone();
            }
        }
        push(path, new JsonObject { ["data"] = data }.ToJsonString());
    }

    /// <summary>
    /// Writes the package of the new version (once) and adds its path and MD5 to <paramref name="data"/>.
    /// </summary>
    private void Download(string app, JsonObject data)
    {
        var file = new FileInfo(Path.Combine(_downloads.FullName, $"{app}-{data["newVersion"]}.pkg"));
        if (!file.Exists)
        {
            var line = Encoding.UTF8.GetBytes($"{app} {data["newVersion"]}\n");
            var package = new byte[long.Parse(data["fileSize"]!.GetValue<string>())];
            for (var i = 0; i < package.Length; i++)
            {
                package[i] = line[i % line.Length];
            }
            File.WriteAllBytes(file.FullName, package);
        }
        data["fileMd5"] = Convert.ToHexStringLower(MD5.HashData(File.ReadAllBytes(file.FullName)));
        data["localFilePath"] = file.FullName;
    }

    public void Dispose() => _downloads.Delete(true);
}
