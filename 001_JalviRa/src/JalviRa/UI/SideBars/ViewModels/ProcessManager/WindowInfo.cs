/*
 * Carries a window's title and the file paths of its icon and screenshot, read from camel-case
 * JSON fields.
 */
using System.Text.Json.Serialization;

namespace JalviRa.UI.SideBars.ViewModels.ProcessManager;

public record WindowInfo
{
    [JsonPropertyName("iconPath")]
    public string IconPath { get; init; }
    
    [JsonPropertyName("screenshotPath")] 
    public string ScreenshotPath { get; init; }

    [JsonPropertyName("title")] 
    public string Title { get; init; }
}
