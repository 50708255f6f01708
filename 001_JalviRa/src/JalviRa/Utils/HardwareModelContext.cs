using System.Text.Json.Serialization;

namespace JalviRa.Utils
{
    [JsonSerializable(typeof(ProductModel))]
    [JsonSerializable(typeof(BiosHash))]
    internal partial class HardwareModelContext : JsonSerializerContext
    {
    }
}
