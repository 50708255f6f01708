/*
 * Declares a source-generated System.Text.Json context for serializing mini-app entries, either
 * singly or as an immutable array. MiniAppData maps the JSON keys "id", "name" and "icon" onto its
 * properties.
 */
#pragma warning disable CA1507 // https://github.com/dotnet/runtime/issues/108363

#pragma warning disable SYSLIB1222 // https://github.com/dotnet/runtime/issues/108811

#pragma warning disable CS9113

using System.Collections.Immutable;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace JalviRa.UI.SideBars.ViewModels.Apps;

[JsonSerializable(typeof(MiniAppData))]
[JsonSerializable(typeof(ImmutableArray<MiniAppData>))]

internal partial class MiniAppsJsonContext : JsonSerializerContext
{
}

internal record MiniAppData
{
    [JsonPropertyName("id")]
    public string Id { get; init; }

    [JsonPropertyName("name")]
    public string Name { get; init; }

    /// <summary>
    /// The JSON key "icon" binds to IconPath, not to a property named Icon.
    /// </summary>
    [JsonPropertyName("icon")]
    public string IconPath { get; init; }

    /// <summary>
    /// This constructor and Deconstruct take Id, Name and IconPath in that order, so entries can be
    /// built and taken apart by position.
    /// </summary>
    public MiniAppData(string Id, string Name, string IconPath)
    {
        this.@Id = @Id;
        this.@Name = @Name;
        this.@IconPath = @IconPath;
    }
    public void Deconstruct(out string Id, out string Name, out string IconPath)
    {
        @Id = this.@Id;
        @Name = this.@Name;
        @IconPath = this.@IconPath;
    }
}
