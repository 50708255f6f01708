/*
 * Result types for account calls. Response reads a business code and error message from a JSON
 * reply. It counts as a business success only when the code is 0 and no Error is set. Response<T>
 * is a read-only result holder whose payload can still be replaced. ToResponse copies an
 * HttpResponse's outcome into one, together with a payload the caller supplies.
 */
using Sytazo.Net.Http;
using System.Runtime.Serialization;

namespace JalviRa.Apis.Services.Account;
[DataContract]
public class Response : JsonResponse
{
    [DataMember(Name = "code")]
    public int ErrorCode { get; set; }
    [DataMember(Name = "errorMsg")]
    public string Message { get; set; }
    public override bool IsSuccessBusiness => ErrorCode == 0 && Error == null;
}

public class Response<T>(bool success, int errorCode, string message, bool isNetworkOk, T data)
{
    public bool Success { get; } = success;
    public int ErrorCode { get; } = errorCode;
    public string Message { get; } = message;
    public bool IsNetworkOk { get; } = isNetworkOk;
    public T Data { get; set; } = data;
}

public static class HttpResponseExtension
{
    public static Response<T> ToResponse<T>(this HttpResponse response, T data)
    {
        // ErrorCode here is the HTTP status code (for example 200), not the business code.
        // IsNetworkOk mirrors IsSuccessStatusCode, and Message is empty when there is no Error.
        return new Response<T>(response.Success, (int)response.StatusCode, response.Error?.Message ?? string.Empty, response.IsSuccessStatusCode, data);
    }
}
