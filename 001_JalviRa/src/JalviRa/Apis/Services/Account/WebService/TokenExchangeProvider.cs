/*
 * Trades a token from the local SSO agent for a new user-center token. The constructor points the
 * service at CustomContext.UserCenterHost. It also adds a filter that puts the app name and the
 * given token into the x-auth-app and x-auth-token headers of each request, so one instance serves
 * one token. ExchangeNewToken sends a GET to the exchange path. It returns the outcome with
 * data.token as the payload, which is null when the body has no data.
 */
using System.Runtime.Serialization;
using Sytazo.Net.Http;
using Sytazo.Net.WebServices;

namespace JalviRa.Apis.Services.Account.WebService;

public class TokenExchangeProvider : Sytazo.Net.WebServices.WebService
{
    public TokenExchangeProvider(string token)
    {
        Host = CustomContext.UserCenterHost;
        AddRequestFilter(new BasicHttpRequestFilter(request =>
        {
            request.HeaderCollection.Add("x-auth-app", "EasiObservation");
            request.HeaderCollection.Add("x-auth-token", token);
        }));
    }

    public async Task<Response<string?>> ExchangeNewToken()
    {
        var response = await GetAsync<TokenExchangeResponse>(new TokenExchangeRequest()).ConfigureAwait(false);
        return response.ToResponse(response.DataInfo?.NewToken);
    }
}

[DataContract]
internal class TokenExchangeResponse : JsonResponse
{
    /// <summary>
    /// A reply is a business success only when it carries a non-blank token; statusCode and message
    /// play no part.
    /// </summary>
    public override bool IsSuccessBusiness => !string.IsNullOrWhiteSpace(DataInfo?.NewToken);

    [DataMember(Name = "statusCode")]
    public int Code { get; set; }

    [DataMember(Name = "data")]
    public Data? DataInfo { get; set; }

    [DataMember(Name = "message")]
    public string Message { get; set; } = "";

    [DataContract(Name = "data")]
    public class Data
    {
        [DataMember(Name = "token")]
        public string? NewToken { get; set; }
    }
}

[Request("/seewo-account/api/v2/auth/exchange", RequestMethods.Get)]
internal class TokenExchangeRequest : JsonRequest
{
}
