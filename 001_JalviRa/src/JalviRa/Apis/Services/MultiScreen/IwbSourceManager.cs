/*
 * Tracks the current input source reported by Esb.UdiClient. Creating the singleton starts a query
 * for the current source without waiting for it, and registers a handler for change notifications.
 * Both paths set CurrentSource and raise SourceChanged, so subscribers may be notified by either
 * one, in any order.
 */
using Avalonia.Threading;
using DotNetCampus.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalviRa.Apis.Services.MultiScreen;

public class IwbSourceManager
{
    public static IwbSourceManager Instance { get; } = new();

    public const string PcSource = "PC";

    private IwbSourceManager()
    {
        // The task is discarded, so CurrentSource stays null until the query completes or a change
        // notification arrives.
        _ = GetCurrentSource();
        Esb.UdiClient.AddHandler("/v1/source/change", OnIwbSourceChange);
    }

    public string CurrentSource { get; private set; }

    public event EventHandler SourceChanged;

    private void OnIwbSourceChange(string content)
    {
        Log.Info($"[IwbSourceManager] SourceChange Notify {content}");
        JObject obj = JsonConvert.DeserializeObject<JObject>(content);
        // Only notifications whose isFinished flag is true are applied. A missing or null flag
        // counts as false, so unfinished switches are ignored.
        if (obj != null && (obj["isFinished"]?.Value<bool>()).GetValueOrDefault())
        {
            string source = obj["source"]?.Value<string>();
            // A missing or empty source leaves CurrentSource unchanged and raises no event.
            if (!string.IsNullOrEmpty(source))
            {
                CurrentSource = source;
                SourceChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Errors are logged rather than thrown, because the constructor never observes this task.
    /// Returns the parsed source, or null when the reply is empty or the request fails.
    /// </summary>
    private async Task<string> GetCurrentSource()
    {
        try
        {
            string content = await Esb.UdiClient.GetStringAsync("/v1/source/current");
            Log.Info($"[IwbSourceManager] GetCurrentSource {content}");
            if (!string.IsNullOrEmpty(content))
            {
                string currentSource = JsonConvert.DeserializeObject<JObject>(content)?["source"]?.Value<string>();
                if (!string.IsNullOrEmpty(currentSource))
                {
                    CurrentSource = currentSource;
                    SourceChanged?.Invoke(this, EventArgs.Empty);
                }

                return currentSource;
            }
        }
        catch (Exception ex)
        {
            Log.Error("[IwbSourceManager] GetCurrentSource failed.", ex);
        }

        return null;
    }
}
