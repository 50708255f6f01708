// Replacement of Sytazo.Net.WebServices.Account.Seewo.QrCode (the maker's QR-code login client): fetches a login code
// (GET /api/v1/qrlogin/code?appName= → {"data":{"barCode","qrImage":base64 PNG}}) into a PNG under CachePath, then polls
// GET /api/v1/qrlogin/state?barCode= (Pending, Scanned, Confirmed with a token, Expired, Cancelled) and checks the token.
using System.Net;
using System.Runtime.Serialization;
using Newtonsoft.Json.Linq;
using Sytazo.Net.Http;
using Sytazo.Net.WebServices.Account.Seewo.UserCenter.Models;

namespace Sytazo.Net.WebServices.Account.Seewo.QrCode;

/// <summary>
/// The states of a QR login as the callback reports them. Callers name the same state in several ways, so the
/// synonyms share one value each.
/// </summary>
public enum QrState
{
    /// <summary>
    /// The code was scanned; the user has yet to confirm on the phone.
    /// </summary>
    Scanned,
    ScanSuccess = Scanned,
    QrCodeScanned = Scanned,
    WaitingForConfirming = Scanned,

    /// <summary>
    /// The user confirmed on the phone; the token is being checked.
    /// </summary>
    Confirm,

    /// <summary>
    /// The code is no longer valid; a new one is needed.
    /// </summary>
    Expired,
    TimedOut = Expired,
    QrCodeUnValid = Expired,
    BarcodeInvalid = Expired,

    /// <summary>
    /// The login ended without a user: cancelled on the phone, or the token was not accepted.
    /// </summary>
    Cancel,
    LoginFailed = Cancel,

    /// <summary>
    /// The user centre could not be reached or failed.
    /// </summary>
    ScanException,
    NetError = ScanException,
    NetworkSignalException = ScanException,
    ServerError = ScanException,

    /// <summary>
    /// The token was checked: the user is logged in.
    /// </summary>
    Verified,
    LoginSuccess = Verified,
    Logined = Verified,
    LoggedIn = Verified,

    /// <summary>
    /// The user centre does not know the code.
    /// </summary>
    QrCodeError,
    Error = QrCodeError,
    BarcodeNotExists = QrCodeError,
}

/// <summary>
/// A login code and the local PNG that shows it.
/// </summary>
public class QrCodeImageObject
{
    public string BarCode { get; set; } = "";

    public string FilePath { get; set; } = "";
}

/// <summary>
/// One step of a QR login; <see cref="UserInfo"/> is set when the state is <see cref="QrState.Verified"/>.
/// </summary>
public class QrLoginResult
{
    public QrState State { get; set; }

    public QrLoginUserInfo? UserInfo { get; set; }
}

/// <summary>
/// QR-code login against the user centre at the settings' host.
/// </summary>
public class QrLogin : WebService
{
    private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(1);

    private readonly string _appName;
    private readonly string _cachePath;

    public QrLogin(string appName, WebServiceSettings settings) : base(settings)
    {
        _appName = appName;
        _cachePath = settings.CachePath ?? Path.Combine(Path.GetTempPath(), "QrCache");
    }

    /// <summary>
    /// Null when the user centre gives no code.
    /// </summary>
    public async Task<QrCodeImageObject?> GetLoginQrAsync()
    {
        var response = await GetAsync<QrCodeResponse>(new QrCodeRequest { AppName = _appName }).ConfigureAwait(false);
        if (!response.Success || response.Data?.BarCode is not { Length: > 0 } barCode || response.Data.QrImage is null)
        {
            return null;
        }
        Directory.CreateDirectory(_cachePath);
        var filePath = Path.Combine(_cachePath, $"{barCode}.png");
        await File.WriteAllBytesAsync(filePath, Convert.FromBase64String(response.Data.QrImage)).ConfigureAwait(false);
        return new QrCodeImageObject { BarCode = barCode, FilePath = filePath };
    }

    /// <summary>
    /// Polls the code until it is confirmed, expired or cancelled, or <paramref name="cancellationTokenSource"/> is
    /// cancelled; it pauses while <paramref name="manualResetEvent"/> is reset. Each new state goes to
    /// <paramref name="onProcessCallback"/>; after Confirm the token is checked and the last state is Verified (with
    /// the user) or LoginFailed.
    /// </summary>
    public async Task WaitingLoginAsync(Action<QrLoginResult> onProcessCallback, string barCode,
        CancellationTokenSource? cancellationTokenSource, ManualResetEvent? manualResetEvent)
    {
        try
        {
            var cancellationToken = cancellationTokenSource?.Token ?? CancellationToken.None;
            string? lastState = null;
            while (true)
            {
                if (manualResetEvent is not null)
                {
                    WaitHandle.WaitAny([manualResetEvent, cancellationToken.WaitHandle]);
                }
                cancellationToken.ThrowIfCancellationRequested();
                var response = await GetAsync<QrStateResponse>(new QrStateRequest { BarCode = barCode }).ConfigureAwait(false);
                cancellationToken.ThrowIfCancellationRequested();
                if (!response.Success || response.Data is null)
                {
                    onProcessCallback(new QrLoginResult { State = FailureState(response) });
                    return;
                }
                if (response.Data.State != lastState)
                {
                    lastState = response.Data.State;
                    switch (lastState)
                    {
                        case "Scanned":
                            onProcessCallback(new QrLoginResult { State = QrState.Scanned });
                            break;
                        case "Confirmed":
                            onProcessCallback(new QrLoginResult { State = QrState.Confirm });
                            onProcessCallback(await VerifyAsync(response.Data.Token ?? "").ConfigureAwait(false));
                            return;
                        case "Expired":
                            onProcessCallback(new QrLoginResult { State = QrState.Expired });
                            return;
                        case "Cancelled":
                            onProcessCallback(new QrLoginResult { State = QrState.Cancel });
                            return;
                    }
                }
                await Task.Delay(PollInterval, cancellationToken).ConfigureAwait(false);
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (ObjectDisposedException)
        {
            // The caller disposed the token source or the event: the wait is over.
        }
    }

    private async Task<QrLoginResult> VerifyAsync(string token)
    {
        var check = await PostAsync<CheckTokenResponse>(new CheckTokenRequest(token)).ConfigureAwait(false);
        if (!check.Success || JObject.Parse(check.Html)["data"]?["user"] is not JObject user)
        {
            return new QrLoginResult { State = QrState.LoginFailed };
        }
        var userId = user.Value<string>("uid") ?? "";
        return new QrLoginResult
        {
            State = QrState.Verified,
            UserInfo = new QrLoginUserInfo
            {
                UserId = userId,
                ResourceId = userId,
                TokenId = token,
                PhotoUrl = user.Value<string>("photoUrl") ?? "",
                CnName = user.Value<string>("realName") ?? user.Value<string>("nickname") ?? "",
                Phone = user.Value<string>("phone") ?? "",
            },
        };
    }

    private static QrState FailureState(HttpResponse response) => response.StatusCode switch
    {
        HttpStatusCode.NotFound => QrState.BarcodeNotExists,
        >= HttpStatusCode.InternalServerError => QrState.ServerError,
        0 => QrState.NetError,
        _ => QrState.QrCodeError,
    };

    [DataContract]
    [Request("/api/v1/qrlogin/code", RequestMethods.Get)]
    private class QrCodeRequest : JsonRequest
    {
        [DataMember(Name = "appName")]
        public string AppName { get; set; } = "";
    }

    [DataContract]
    private class QrCodeResponse : JsonResponse
    {
        [DataMember(Name = "data")]
        public QrCodeData? Data { get; set; }
    }

    [DataContract]
    private class QrCodeData
    {
        [DataMember(Name = "barCode")]
        public string? BarCode { get; set; }

        [DataMember(Name = "qrImage")]
        public string? QrImage { get; set; }
    }

    [DataContract]
    [Request("/api/v1/qrlogin/state", RequestMethods.Get)]
    private class QrStateRequest : JsonRequest
    {
        [DataMember(Name = "barCode")]
        public string BarCode { get; set; } = "";
    }

    [DataContract]
    private class QrStateResponse : JsonResponse
    {
        [DataMember(Name = "data")]
        public QrStateData? Data { get; set; }
    }

    [DataContract]
    private class QrStateData
    {
        [DataMember(Name = "state")]
        public string? State { get; set; }

        [DataMember(Name = "token")]
        public string? Token { get; set; }
    }
}
