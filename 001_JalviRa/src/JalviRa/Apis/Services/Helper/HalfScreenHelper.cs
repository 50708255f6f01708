/*
 * Turns half-screen mode on or off over Esb.UdiClient, for both sides, the left or the right. Each
 * call posts a JSON body such as {"enable": false} to the matching path. Any exception from the
 * post is logged and becomes a localized tip window instead of propagating.
 */
using System;
using System.Threading.Tasks;
using Avalonia.Threading;
using DotNetCampus.Logging;
using JalviRa.Utils;
using JalviRa.Apis.Services.Udi;
using JalviRa.UI.SideBars.Views.Dialogs;

namespace JalviRa.Apis.Services.Helper;

public static class HalfScreenHelper
{
    public static async Task HalfScreen(bool enable = true)
    {
        if (!await SendRequest("/v1/system/screen/half/enable", enable))
        {
            ShowErrorTip();
        }
    }

    public static async Task HalfScreenLeft(bool enable = true)
    {
        if (!await SendRequest("/v1/system/screen/half/enable/left", enable))
        {
            ShowErrorTip();
        }
    }

    public static async Task HalfScreenRight(bool enable = true)
    {
        if (!await SendRequest("/v1/system/screen/half/enable/right", enable))
        {
            ShowErrorTip();
        }
    }

    private static void ShowErrorTip()
    {
        // Window creation is queued on the UI thread, since SendRequest may complete on another
        // thread. The queued call is not awaited.
        Dispatcher.UIThread.InvokeAsync(() =>
        {
            var tipsWindow = new TipsWindow(
                Localizations.Lang.Current.HalfScreen.EnvironmentErrorCannotHalfScreen);
            tipsWindow.Show();
        });
    }

    private static async Task<bool> SendRequest(string url, bool enable)
    {
        try
        {
            await Esb.UdiClient.PostAsync(url, $@"{{""enable"": {(enable ? "true" : "false")}}}");
            return true;
        }
        catch (Exception e)
        {
            Log.Error($"[{nameof(HalfScreenHelper)}] SendRequest Error", e);
            return false;
        }
    }
}
