// Replacement of Sytazo.Net.Http (the maker's typed HTTP request model): a request names its path and verb with
// [Request] or Url; its [DataMember] properties become the query (GET, DELETE) or the JSON body (POST).
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;

namespace Sytazo.Net.Http;

/// <summary>
/// The verb of a request.
/// </summary>
public enum RequestMethods
{
    Get,
    Post,
    Delete,
}

/// <summary>
/// The path (relative to the web service's host) and the verb of a request type.
/// The verb wins over the one that GetAsync/PostAsync would use.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = true)]
public sealed class RequestAttribute(string path, RequestMethods method) : Attribute
{
    public string Path { get; } = path;

    public RequestMethods Method { get; } = method;
}

/// <summary>
/// One HTTP request. <see cref="Url"/>, when set, replaces the path of <see cref="RequestAttribute"/>;
/// an absolute Url ignores the web service's host.
/// </summary>
public class HttpRequest
{
    public string Url { get; set; } = "";

    public string? Referer { get; set; }

    public WebHeaderCollection HeaderCollection { get; } = new();

    public CookieCollection CookieCollection { get; } = new();

    /// <summary>
    /// The [DataMember] properties by their member names; null values are left out.
    /// </summary>
    internal IEnumerable<(string Name, object Value)> GetDataMembers()
    {
        foreach (var property in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (property.GetCustomAttribute<DataMemberAttribute>() is { } member && property.GetValue(this) is { } value)
            {
                yield return (member.Name ?? property.Name, value);
            }
        }
    }

    internal void CopyHeadersTo(HttpRequestMessage message)
    {
        foreach (var name in HeaderCollection.AllKeys)
        {
            message.Headers.TryAddWithoutValidation(name!, HeaderCollection.GetValues(name!) ?? []);
        }
        if (!string.IsNullOrEmpty(Referer))
        {
            message.Headers.TryAddWithoutValidation("Referer", Referer);
        }
        if (CookieCollection.Count > 0)
        {
            message.Headers.TryAddWithoutValidation("Cookie", string.Join("; ", CookieCollection.Select(c => $"{c.Name}={c.Value}")));
        }
    }
}

/// <summary>
/// A request whose fields go as a JSON body when posted.
/// </summary>
public abstract class JsonRequest : HttpRequest
{
}

/// <summary>
/// Changes every request before a web service sends it (headers, cookies).
/// </summary>
public class BasicHttpRequestFilter(Action<HttpRequest> filter)
{
    public void Filter(HttpRequest request) => filter(request);
}
