// Replacement of Sytazo.Net.WebServices.Account.Seewo.UserCenter.Models (the maker's user-centre models): the token
// check (POST /api/v1/user/token/check {"token"} → {"statusCode":200,"data":{"user":{...}}}) and the QR-login user.
using System.Runtime.Serialization;
using Sytazo.Net.Http;

namespace Sytazo.Net.WebServices.Account.Seewo.UserCenter.Models;

/// <summary>
/// Asks the user centre whether a token is valid and whose it is.
/// </summary>
[DataContract]
[Request("/api/v1/user/token/check", RequestMethods.Post)]
public class CheckTokenRequest(string token) : JsonRequest
{
    [DataMember(Name = "token")]
    public string Token { get; } = token;
}

/// <summary>
/// The user centre's answer to a token check; derived types read the user from "data".
/// </summary>
[DataContract]
public class CheckTokenResponse : JsonResponse
{
    [DataMember(Name = "statusCode")]
    public int Code { get; set; }

    public override bool IsSuccessBusiness => base.IsSuccessBusiness && Code == 200;
}

/// <summary>
/// The user a QR login signed in, with the token it was issued.
/// </summary>
public class QrLoginUserInfo
{
    public string UserId { get; set; } = "";

    public string TokenId { get; set; } = "";

    public string PhotoUrl { get; set; } = "";

    public string CnName { get; set; } = "";

    public string Phone { get; set; } = "";

    /// <summary>
    /// The id under which other apps know the user (the user id).
    /// </summary>
    public string ResourceId { get; set; } = "";
}
