using System.Collections.Immutable;

namespace JalviRa.Apis.Services.Apps.InstalledApps;

/// <summary>
/// An app the edition shows first in the app list: a system app by <see cref="Identifier"/>, an installed app by
/// <see cref="AppCode"/>, or a web page by <see cref="Url"/>.
/// </summary>
public record PresetAppItem
{
    /// <summary>
    /// The app's id in the list (a system app's id, e.g. "File Explorer").
    /// </summary>
    public required string Identifier { get; init; }

    /// <summary>
    /// The registry id of an installed app to show instead.
    /// </summary>
    public string AppCode { get; init; } = "";

    /// <summary>
    /// The language key of the display name; the app keeps its own name when the key has no text.
    /// </summary>
    public string LangKey { get; init; } = "";

    /// <summary>
    /// The icon Assets/CommonAppIcons/{IconKey}.png beside the program.
    /// </summary>
    public string IconKey { get; init; } = "";

    /// <summary>
    /// A web page opened in the browser; when set, the item is that page.
    /// </summary>
    public string Url { get; init; } = "";

    /// <summary>
    /// The presets of this build's edition: the overseas edition shows the file explorer and its settings app first.
    /// </summary>
    public static ImmutableArray<PresetAppItem> Items { get; } = ClientEdition.Current.Name == ClientEditionName.Norverex
        ?
        [
            new PresetAppItem { Identifier = InstalledAppsFinder.FileExplorerId, IconKey = "file-explorer" },
            new PresetAppItem { Identifier = "Norverex Settings", IconKey = "windows-settings" },
        ]
        : [];
}
