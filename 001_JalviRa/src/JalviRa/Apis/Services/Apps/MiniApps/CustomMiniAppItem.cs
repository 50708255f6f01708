using System.Collections.Immutable;

namespace JalviRa.Apis.Services.Apps.MiniApps;

/// <summary>
/// A display name that the edition gives a tool instead of its own: the text of <see cref="LangKey"/>.
/// </summary>
public readonly record struct CustomMiniAppItem(string MiniAppId, string LangKey)
{
    /// <summary>
    /// The renamed tools of this build's edition; no edition renames one.
    /// </summary>
    public static ImmutableArray<CustomMiniAppItem> Items { get; } = [];
}
