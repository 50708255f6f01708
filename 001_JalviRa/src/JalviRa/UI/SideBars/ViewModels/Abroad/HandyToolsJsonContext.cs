/*
 * Declares source-generated System.Text.Json metadata for HandyHomeType, a record whose Type maps
 * to the JSON property "type".
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace JalviRa.UI.SideBars.ViewModels.Abroad;

internal record HandyHomeType([property: JsonPropertyName("type")] string Type);

[JsonSerializable(typeof(HandyHomeType))]
internal partial class HandyToolsJsonContext : JsonSerializerContext;
