/*
 * Request parameter whose timeout serializes under the name "__timeout__".
 */
using System.Text.Json.Serialization;

namespace JalviRa.Apis.Services.Udi.Models
{
    public class ParamsData
    {
        [JsonPropertyName("__timeout__")]
        public int Timeout { get; set; }
    }
}
