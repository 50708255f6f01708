// Replacement of Sytazo.Net.Http (the maker's typed HTTP response model): status, cookies and raw body of a reply;
// a JsonResponse fills its [DataMember] properties from the body (ParseHtml).
using System.Net;
using Newtonsoft.Json;

namespace Sytazo.Net.Http;

/// <summary>
/// The reply to one request. <see cref="Error"/> holds a transport failure, a non-success status or a body that
/// could not be parsed.
/// </summary>
public class HttpResponse
{
    [JsonIgnore]
    public virtual bool Success => Error == null && IsSuccessStatusCode;

    [JsonIgnore]
    public HttpStatusCode StatusCode { get; internal set; }

    [JsonIgnore]
    public Exception? Error { get; internal set; }

    [JsonIgnore]
    public bool IsSuccessStatusCode => (int)StatusCode is >= 200 and <= 299;

    /// <summary>
    /// The cookies the reply set.
    /// </summary>
    [JsonIgnore]
    public CookieCollection Cookies { get; internal set; } = new();

    [JsonIgnore]
    public string Url { get; internal set; } = "";

    /// <summary>
    /// The raw body.
    /// </summary>
    [JsonIgnore]
    public string Html { get; internal set; } = "";
}

/// <summary>
/// A reply with a JSON body; <see cref="Success"/> also needs <see cref="IsSuccessBusiness"/>.
/// </summary>
public class JsonResponse : HttpResponse
{
    public JsonResponse()
    {
    }

    public JsonResponse(HttpStatusCode statusCode, Exception error)
    {
        StatusCode = statusCode;
        Error = error;
    }

    [JsonIgnore]
    public override bool Success => base.Success && IsSuccessBusiness;

    [JsonIgnore]
    public virtual bool IsSuccessBusiness => Error == null && IsSuccessStatusCode;

    /// <summary>
    /// Fills this instance from the body: the [DataMember] names of a [DataContract] type, else the property names.
    /// </summary>
    protected virtual void ParseHtml(string html)
    {
        JsonConvert.PopulateObject(html, this);
    }

    internal void Parse(string html) => ParseHtml(html);
}
