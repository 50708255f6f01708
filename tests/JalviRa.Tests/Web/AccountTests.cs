/*
 * Integration tests of the account service, resolved from the application container and run
 * against web endpoints reached through the fixture's proxy. The QR tests fetch a code and
 * subscribe to QrCodeStateChanged, filtered by that code's bar code. They start WaitingLogin, push
 * a scan, confirm or expire through the control endpoints, and await the matching state with a
 * ten-second limit. The SSO test seeds another app's login at the fixture's Udi address and logs
 * in from it. Its finally block always clears that list, so later tests see no seeded logins.
 */
using System.Text.Json.Nodes;
using Avalonia.Headless.XUnit;
using JalviRa.Apis.Services.Account;
using JalviRa.Tests.Support;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using Sytazo.Net.WebServices.Account.Seewo.QrCode;

namespace JalviRa.Tests.Web;

/// <summary>
/// QR login through the account service, with the user centre stand-in behind the proxy.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class AccountTests(JalviRaFixture fixture)
{
    private Uri Web => fixture.Web.ProxyAddress;

    [AvaloniaFact]
    public async Task LogsInWithAQrCodeTheStandInConfirms()
    {
        var account = Container.Current.EnsureGet<IAccountService>();
        var code = await account.GetQrCodePictureAsync("SeewoLauncher");
        Assert.True(File.Exists(code.FilePath));
        var scanned = new TaskCompletionSource();
        var loggedIn = new TaskCompletionSource();
        // The BarCode check keeps states reported for any other code from completing these tasks.
        account.QrCodeStateChanged += (_, info) =>
        {
            if (info.BarCode == code.BarCode && info.State == QrState.WaitingForConfirming)
            {
                // TrySetResult is used because the same state may be reported more than once, and
                // a second SetResult would throw.
                scanned.TrySetResult();
            }
            if (info.BarCode == code.BarCode && info.State == QrState.LoggedIn)
            {
                loggedIn.TrySetResult();
            }
        };
        using var cancellation = new CancellationTokenSource();
        account.WaitingLogin(code.BarCode, cancellation, new ManualResetEvent(true));

        await StandInControl.SendAsync(HttpMethod.Post, Web, $"/_control/qrlogin/scan?barCode={code.BarCode}");
        // Confirmation is pushed only after WaitingForConfirming has arrived, so scan and confirm
        // reach the service in that order.
        await scanned.Task.WaitAsync(TimeSpan.FromSeconds(10));
        await StandInControl.SendAsync(HttpMethod.Post, Web, $"/_control/qrlogin/confirm?barCode={code.BarCode}",
            new JsonObject { ["uid"] = "10002", ["nickname"] = "Teacher Wu", ["unitName"] = "Hillside School" });
        await loggedIn.Task.WaitAsync(TimeSpan.FromSeconds(10));

        // The token stored by the QR login is used to fetch the profile. The tuple compares all
        // three fields that the confirm request sent.
        Assert.True(await account.UpdateUserInfo(account.QrCodeLoginToken!));
        Assert.Equal(("10002", "Teacher Wu", "Hillside School"), (account.UserId, account.UserName, account.UnitName));
    }

    [AvaloniaFact]
    public async Task ReportsAnExpiredCode()
    {
        var account = Container.Current.EnsureGet<IAccountService>();
        var code = await account.GetQrCodePictureAsync("SeewoLauncher");
        var expired = new TaskCompletionSource<QrState>();
        account.QrCodeStateChanged += (_, info) =>
        {
            if (info.BarCode == code.BarCode)
            {
                // Any state for this code completes the task, so the test fails if a state other
                // than Expired is reported first.
                expired.TrySetResult(info.State);
            }
        };
        using var cancellation = new CancellationTokenSource();
        account.WaitingLogin(code.BarCode, cancellation, new ManualResetEvent(true));

        await StandInControl.SendAsync(HttpMethod.Post, Web, $"/_control/qrlogin/expire?barCode={code.BarCode}");

        Assert.Equal(QrState.Expired, await expired.Task.WaitAsync(TimeSpan.FromSeconds(10)));
    }

    [Fact]
    public async Task LogsInWithTheSsoLoginOfAnotherApp()
    {
        var shared = (await StandInControl.SendAsync(HttpMethod.Post, Web, "/_control/tokens",
            new JsonObject { ["uid"] = "10003", ["nickname"] = "Teacher Chen", ["unitName"] = "Hillside School" }))!["token"]!.GetValue<string>();
        // The entry is keyed by another app's id. Its data is a JSON string, not a nested object,
        // carrying the uid and the shared token.
        var logins = new JsonArray(new JsonObject
        {
            ["appcode"] = LinuxSingleSignOnService.EasiNoteAppId,
            ["data"] = new JsonObject { ["uid"] = "10003", ["token"] = shared }.ToJsonString(),
        });
        await StandInControl.SendAsync(HttpMethod.Post, fixture.Udi.Address, "/standin/push/v1/seewo/account/sso/login/app", logins);
        try
        {
            var account = Container.Current.EnsureGet<IAccountService>();
            var sso = await account.GetSsoUserInfoAsync("");

            Assert.True(await account.LoginBySsoUserInfoAsync(sso!));

            Assert.Equal(("10003", "Teacher Chen"), (account.UserId, account.UserName));
            // The service's token must differ from the shared one. That new token must then be the
            // one stored under EasiObservationAppId, which is read back below.
            Assert.NotEqual(shared, account.Token);
            var saved = await StandInControl.SendAsync(HttpMethod.Get, fixture.Udi.Address,
                $"/v1/seewo/account/sso/login/app/{LinuxSingleSignOnService.EasiObservationAppId}");
            Assert.Equal(account.Token, saved!["token"]!.GetValue<string>());
        }
        finally
        {
            // Pushing an empty array clears the seeded logins even when an assertion above has
            // failed.
            await StandInControl.SendAsync(HttpMethod.Post, fixture.Udi.Address, "/standin/push/v1/seewo/account/sso/login/app", new JsonArray());
        }
    }
}
