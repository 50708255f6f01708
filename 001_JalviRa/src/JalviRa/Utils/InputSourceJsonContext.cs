using System.Text.Json.Serialization;

namespace JalviRa.Utils;
    [JsonSerializable(typeof(global::JalviRa.Utils.SourceInfo))]
    [JsonSerializable(typeof(global::JalviRa.Utils.InputSource))]
    internal partial class InputSourceJsonContext : JsonSerializerContext
    {
    }
