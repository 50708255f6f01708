/*
 * Hides the Android side bar by posting to a UDI route through Esb.UdiClient. A background task
 * retries every two seconds, up to 60 attempts, until a post returns HTTP 200. The shared
 * _isAndroidSideBarHidden flag is set on success and ends the loop. The Norverex edition posts a
 * boolean false body to a different route. It also registers a service-status handler, so an
 * attempt runs whenever that route is reported online; the handler is removed once hiding
 * succeeds. Exceptions from each attempt and from the handler are logged rather than thrown.
 */
using System.Net;
using System.Text.Json;
using System.Text.Json.Serialization;

using DotNetCampus.Logging;

using JalviRa.Apis.Services.Udi;

namespace JalviRa.Apis;

/// <summary>
/// 用于隐藏安卓侧边栏。
/// <para>
/// 在常规客户端打开后，安卓侧边栏不会立刻隐藏，此时应当尝试直到隐藏成功。
/// </para>
/// </summary>
public class AndroidSideBarHelper
{
    /// <summary>
    /// Shared by both retry loops and the Norverex status handler, and never reset, so a later
    /// HideAndroidSideBar call starts no loop attempts once it is true.
    /// </summary>
    private bool _isAndroidSideBarHidden;

    public void HideAndroidSideBar()
    {
        // Norverex uses its own route and also retries whenever the service reports it is online.
        if (ClientEdition.Current.Name == ClientEditionName.Norverex)
        {
            HideAndroidSideBarOnNorverex();
            return;
        }

        // Fire-and-forget: the caller returns at once, and the loop ends after 60 tries or when
        // the flag turns true, whichever comes first.
        _ = Task.Run(async () =>
        {
            int count = 60;
            while (count > 0 && !_isAndroidSideBarHidden)
            {
                await TryHideAndroidSideBar();
                count--;
                await Task.Delay(2000);
            }
        });
    }

    private async Task TryHideAndroidSideBar()
    {
        const string route = "v1/systemdock/visible";
        const string data = """{"value":3}""";

        try
        {
            var response = await Esb.UdiClient.PostAsync(route, data);
            // Only status 200 counts as success; a null response, any other status, or an
            // exception leaves the flag false, so the loop tries again.
            if (response?.StatusCode is HttpStatusCode.OK)
            {
                _isAndroidSideBarHidden = true;
                return;
            }
        }
        catch (Exception ex)
        {
            Log.Error("[AndroidSideBarHelper] TryHideAndroidSideBar failed.", ex);
        }
    }

    private readonly object _lock = new object();

    #region For Norverex

    /// <summary>
    /// A single static instance, created when the type is initialized.
    /// </summary>
    internal static AndroidSideBarHelper Instance { get; } = new();

    /// <summary>
    /// 这个方法会一直调用隐藏安卓侧边栏的方法，直到成功隐藏为止。
    /// </summary>
    private void HideAndroidSideBarOnNorverex()
    {
        // Norverex 需要监听 hid 服务的状态，因为我们的客户端可能会先于 hid 启动。
        Esb.UdiClient.AddHandler("/v1/udi/service/status", OnUdiServiceStatusChanged);

        _ = Task.Run(async () =>
        {
            int count = 60;
            while (count > 0 && !_isAndroidSideBarHidden)
            {
                await TryHideAndroidSideBarOnNorverex();
                count--;
                await Task.Delay(2000);
            }
        });
    }

    private async Task TryHideAndroidSideBarOnNorverex()
    {
        const string route = "v1/systembar/visible/on/pc";
        var udiClient = Esb.UdiClient;
        string data = UdiBooleanValueObject.ToJson(false);

        try
        {
            var response = await udiClient.PostAsync(route, data);
            if (response?.StatusCode is HttpStatusCode.OK)
            {
                // Unsubscribing here keeps later status messages from starting more attempts after
                // hiding has succeeded.
                udiClient.RemoveHandler("/v1/udi/service/status", OnUdiServiceStatusChanged);
                _isAndroidSideBarHidden = true;
                return;
            }
        }
        catch (Exception ex)
        {
            Log.Error("[AndroidSideBarHelper] TryHideAndroidSideBarOnNorverex failed.", ex);
        }
    }

    private void OnUdiServiceStatusChanged(string content)
    {
        try
        {
            var serviceStatus = JsonSerializer.Deserialize(content, AndroidSideBarHelperJsonContext.Default.ServiceStatusInfo);
            // Only an online report for this same route starts an attempt; other services, offline
            // reports and a null result are ignored, and malformed JSON is caught and logged
            // below.
            if (serviceStatus?.ServiceName is "v1/systembar/visible/on/pc" && serviceStatus.IsOnline)
            {
                TryHideAndroidSideBarOnNorverex();
            }
        }
        catch (Exception ex)
        {
            Log.Error("[AndroidSideBarHelper] OnUdiServiceStatusChanged failed.", ex);
        }
    }

    #endregion
}

/// <summary>
/// Payload of a service-status message, read through the source-generated
/// AndroidSideBarHelperJsonContext from the JSON keys "service" and "status".
/// </summary>
internal record ServiceStatusInfo
{
    [JsonPropertyName("service")]
    public string ServiceName { get; init; }

    [JsonPropertyName("status")]
    public bool IsOnline { get; init; }
}
