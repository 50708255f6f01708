/*
 * JSON shapes: ProductModel reads the "value" field into Name, and BiosHash holds an id and a
 * result.
 */
using System.Text.Json.Serialization;

namespace JalviRa.Utils;

internal class ProductModel
{
    [JsonPropertyName("value")]
    public string Name { get; set; }
}

internal class BiosHash
{
    [JsonPropertyName("id")]
    public string Id { get; init; }

    [JsonPropertyName("result")]
    public string Result { get; init; }
}
