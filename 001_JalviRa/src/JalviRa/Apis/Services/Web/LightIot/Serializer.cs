/*
 * Json.NET extension helpers: ToJson returns an empty string for null, returns a string unchanged
 * and serializes anything else; ToObject deserializes a string to T.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization.Json;

namespace JalviRa.Apis.Services.Web.LightIot;

/// <summary>
/// 默认 序列化/反序列化 实体
/// </summary>
public static class Serializer
{
    public static string ToJson(this object obj)
    {
        var result = ((obj != null) && (obj is not string))
            ? JsonConvert.SerializeObject(obj)
            : ((obj == null) ? string.Empty : obj.ToString());
        return result;
    }

    public static T ToObject<T>(this string str) => JsonConvert.DeserializeObject<T>(str);

}
