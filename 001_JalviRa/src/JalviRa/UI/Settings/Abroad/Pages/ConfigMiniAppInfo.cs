/*
 * Records for mini-app entries with an id, name and optional image; one derived kind adds a
 * priority.
 */
using Avalonia.Media;

namespace JalviRa.UI.Settings.Abroad.Pages;

public record ConfigMiniAppInfo
{
    public string Id { get; init; } = null!;
    public string Name { get; set; } = null!;
    public IImage? Image { get; set; }
}

public record AddedConfigMiniAppInfo : ConfigMiniAppInfo;

public record MoreConfigMiniAppInfo : ConfigMiniAppInfo
{
    /// <summary>
    /// Being required, every initializer creating this record must set Priority.
    /// </summary>
    public required int Priority { get; init; }
}
