/*
 * Queries the service for every input source and checks whether one named "Android" is present.
 * Deserialisation goes through a source-generated JSON context. Any failure during the request or
 * parsing gives an empty list, so the check then reports false.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using static JalviRa.Apis.Esb;

namespace JalviRa.Utils;

public static class InputSourceHelper
{
    public static async Task<InputSource?> GetAllInputSource()
    {
        try
        {
            var response = await Apis.Esb.UdiClient.GetStringAsync("/v1/source/list/all");
            // A null response becomes "", which is not valid JSON, so it throws and ends in the
            // catch below.
            var data = JsonSerializer.Deserialize(response ?? "", InputSourceJsonContext.Default.InputSource);
            return data;
        }
        catch (Exception)
        {
            return new InputSource() { Sources = [], };
        }
    }

    public static async Task<bool> CheckInputSourceExist()
    {
        var allInputSources = await GetAllInputSource();
        // The name is matched without regard to case, so "android" also counts.
        return allInputSources!.Sources.Any(x => string.Equals(x.Name, "Android", StringComparison.OrdinalIgnoreCase));
    }
}

public class InputSource
{
    [JsonPropertyName("sources")]
    public required ImmutableArray<SourceInfo> Sources { get; init; }
}

public class SourceInfo
{
    [JsonPropertyName("name")]
    public required string Name { get; init; }
}
