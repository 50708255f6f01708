/*
 * Presents one local Wi-Fi adapter, identified by a GUID, as a bindable on/off switch and a sorted
 * list of visible networks, all backed by iris endpoints on the UDI client. The constructor
 * subscribes three push handlers (state, scan results, connection progress) and starts one-off
 * state and list queries; Dispose removes the same three subscriptions. Scan pushes and list
 * replies both go through SetWifiItemsFromResponse, which rebuilds the list, while connection
 * events and TryToConnect change flags on existing items and re-sort them. IsEnabled writes back
 * to the device only once its state is known.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DotNetCampus.Logging;
using JalviRa.Apis;
using JalviRa.Utils;
using ReactiveUI;

namespace JalviRa.UI.Settings.ViewModels;

public class LocalWifiViewModel : ViewModelBase, IDisposable
{
    /// <summary>
    /// Paths relative to UdiClientExtensions.IrisPrefix; the three "on..." paths are push
    /// subscriptions and the others are request endpoints.
    /// </summary>
    private const string WlanState = "/wlan/state";
    private const string WlanList = "/wlan/list";
    private const string WlanStateChanged = "/wlan/onStateChanged";
    private const string WlanOnScan = "/wlan/onScan";
    private const string WlanOnConnectionChanged = "/wlan/onConnectionChanged";
    private const string WlanConnect = "/wlan/connect";

    public LocalWifiViewModel(string localWifiGuid, string description, string macAddress)
    {
        LocalWifiGuid = localWifiGuid;
        Description = description;
        MacAddress = macAddress;

        // Each subscription body carries a per-instance id plus the adapter guid. Dispose must
        // rebuild identical bodies (same keys, order and values) because the body is encoded into
        // the handler path.
        UdiClientExtensions.ListenIris(Esb.UdiClient, WlanStateChanged,
            new()
            {
                ["id"] = _wlanStateChangedId,
                ["guid"] = LocalWifiGuid,
            },
            HandleWlanStateChanged);
        UdiClientExtensions.ListenIris(Esb.UdiClient, WlanOnScan,
            new()
            {
                ["id"] = _wlanOnScanId,
                ["guid"] = LocalWifiGuid,
            },
            HandleWlanOnScan);
        UdiClientExtensions.ListenIris(Esb.UdiClient, WlanOnConnectionChanged,
            new()
            {
                ["id"] = _wlanOnConnectionChangedId,
                ["guid"] = LocalWifiGuid,
            },
            HandleWlanConnectionChanged);

        // Initial state query. A reply without a boolean "result" falls back to IsEnabled, which
        // reads false while unknown, so the switch still leaves its unknown state. Because
        // _isEnabled is null at that point, the setter stores the value without posting it back.
        UdiClientExtensions.GetJsonIrisAsync(Esb.UdiClient, "/wlan/state?guid=" + LocalWifiGuid)
            .Then(x =>
            {
                var result = x?["result"]?.GetValue<bool>();
                var r = result ?? IsEnabled;
                IsEnabled = r;
                return r;
            });

        // Initial list fill; later scan pushes replace the list through the same method.
        UdiClientExtensions.GetJsonIrisAsync(Esb.UdiClient, "/wlan/list?guid=" + LocalWifiGuid)
            .Then(SetWifiItemsFromResponse);

        // One command is shared by every WifiItemViewModel, and the item to connect is its
        // parameter.
        ConnectCommand = ReactiveCommand.CreateFromTask<WifiItemViewModel>(TryToConnect);
    }

    public string LocalWifiGuid { get; }
    public string Description { get; }
    public string MacAddress { get; }

    /// <summary>
    /// Random per-instance ids, set by field initializers before the constructor body subscribes
    /// with them, so two view models for the same adapter get distinct subscription paths.
    /// </summary>
    private readonly string _wlanOnScanId = Guid.NewGuid().ToString();
    private readonly string _wlanStateChangedId = Guid.NewGuid().ToString();
    private readonly string _wlanOnConnectionChangedId = Guid.NewGuid().ToString();

    private IReadOnlyList<WifiItemViewModel> _wifiItems = [];

    public IReadOnlyList<WifiItemViewModel> WifiItems
    {
        get => _wifiItems;
        private set => this.RaiseAndSetIfChanged(ref _wifiItems, value);
    }

    /// <summary>
    /// A null backing field means the device state is not yet known: the getter reports false and
    /// the first assignment is stored without a POST, so only later changes reach WlanState.
    /// Example: null to true from the initial query sends nothing; true to false afterwards posts
    /// {"state": false, "guid": ...} without awaiting it.
    /// </summary>
    public bool IsEnabled
    {
        get => _isEnabled ?? false;
        set
        {
            if (_isEnabled == value)
            {
                return;
            }

            if (_isEnabled is not null)
            {
                UdiClientExtensions.PostJsonIrisAsync(
                    Esb.UdiClient, WlanState,
                    new()
                    {
                        ["state"] = value,
                        ["guid"] = LocalWifiGuid,
                    });
            }

            _isEnabled = value;
            this.RaisePropertyChanged();
        }
    }

    public ReactiveCommand<WifiItemViewModel, Unit> ConnectCommand { get; }

    private bool? _isEnabled;

    private void HandleWlanOnScan(string obj)
    {
        var jsonObject = System.Text.Json.JsonSerializer.Deserialize<System.Text.Json.Nodes.JsonObject>(obj);
        SetWifiItemsFromResponse(jsonObject);
    }

    /// <summary>
    /// Rebuilds the whole list from a "result" array of network objects; any other reply leaves the
    /// list untouched. Non-object entries are skipped, but each object must carry ssid,
    /// signalQuality, securityEnabled and connected, or the null-forgiving reads throw.
    /// </summary>
    private void SetWifiItemsFromResponse(System.Text.Json.Nodes.JsonObject? jsonObject)
    {
        if (jsonObject?["result"] is not System.Text.Json.Nodes.JsonArray resultJsonArray)
        {
            return;
        }

        var target = resultJsonArray.OfType<System.Text.Json.Nodes.JsonObject>()
            .Select(x => new WifiItemViewModel(
                x["ssid"]!.GetValue<string>(),
                ConnectCommand)
            {
                SignalQualityFloat64 = x["signalQuality"]!.GetValue<double>(),
                HasPassword = x["securityEnabled"]!.GetValue<bool>(),
                IsConnected = x["connected"]!.GetValue<bool>(),
            })
            .ToList();
        // The fresh items know nothing about connects started locally, so IsConnecting is copied
        // over by SSID from the old list; a network missing from the new scan loses its flag.
        if (WifiItems.Any(x => x.IsConnecting))
        {
            foreach (var connecting in WifiItems.Where(x => x.IsConnecting))
            {
                var wifiItemViewModel = target.FirstOrDefault(x => x.Name == connecting.Name);
                if (wifiItemViewModel != null)
                {
                    wifiItemViewModel.IsConnecting = true;
                }
            }
        }

        // Connected first, then connecting, then strongest signal. Example: A(connected, 40),
        // B(connecting, 90), C(80) sort as A, B, C. The same ordering is repeated wherever flags
        // change.
        target = target
            .OrderByDescending(x => x.IsConnected)
            .ThenByDescending(x => x.IsConnecting)
            .ThenByDescending(x => x.SignalQualityFloat64)
            .ToList();

        WifiItems = target;
    }

    /// <summary>
    /// Writes the pushed state straight into _isEnabled, bypassing the IsEnabled setter so the
    /// device's own change is not posted back; a missing result keeps the current value.
    /// </summary>
    private void HandleWlanStateChanged(string obj)
    {
        var jsonObject = System.Text.Json.JsonSerializer.Deserialize<System.Text.Json.Nodes.JsonObject>(obj);
        var result = jsonObject?["result"]?.GetValue<bool>();
        this.RaiseAndSetIfChanged(ref _isEnabled, result ?? IsEnabled, nameof(IsEnabled));
        // When enabled, the list is queried again after a 0.5 second delay instead of waiting for
        // a scan push.
        if (IsEnabled)
        {
            Task.Delay(TimeSpan.FromSeconds(0.5))
                .Then(() =>
                {
                    return UdiClientExtensions.GetJsonIrisAsync(Esb.UdiClient, "/wlan/list?guid=" + LocalWifiGuid);
                })
                .Then(SetWifiItemsFromResponse);
        }
    }

    /// <summary>
    /// The SSID is read from result.ssid or, failing that, result.info.ssid; events for networks
    /// not in the current list are dropped.
    /// </summary>
    private void HandleWlanConnectionChanged(string obj)
    {
        var jsonObject = System.Text.Json.JsonSerializer.Deserialize<System.Text.Json.Nodes.JsonObject>(obj);
        var resultJsonObject = jsonObject?["result"];
        if (resultJsonObject is null)
        {
            return;
        }

        var ssid = resultJsonObject["ssid"]?.GetValue<string>()
                   ?? resultJsonObject["info"]?["ssid"]?.GetValue<string>();
        var wifiItem = WifiItems.FirstOrDefault(x => x.Name == ssid);
        if (wifiItem is null)
        {
            return;
        }

        var state = resultJsonObject["state"]?.GetValue<string>();
        // State strings not listed here leave both flags unchanged, but the list is still
        // re-sorted below.
        switch (state)
        {
            case "ConnectStart":
                wifiItem.IsConnecting = true;
                wifiItem.IsConnected = false;
                break;
            case "ConnectSuccess":
                wifiItem.IsConnecting = false;
                wifiItem.IsConnected = true;
                break;
            case "Disconnecting":
            case "Disconnected":
                wifiItem.IsConnecting = false;
                wifiItem.IsConnected = false;
                break;
            // result.info.code and result.info.reason are read only for the log message.
            case "ConnectFailed":
            case "AttemptConnectFailed":
                wifiItem.IsConnecting = false;
                wifiItem.IsConnected = false;
                Log.Warn($"[WiFi] 连接 {ssid} 失败。错误码：{resultJsonObject["info"]?["code"]}，错误信息：{resultJsonObject["info"]?["reason"]}");
                break;
        }

        // Items are changed in place, so only their order can differ; assigning a new list raises
        // the property change.
        WifiItems = WifiItems
            .OrderByDescending(x => x.IsConnected)
            .ThenByDescending(x => x.IsConnecting)
            .ThenByDescending(x => x.SignalQualityFloat64)
            .ToList();
    }

    /// <summary>
    /// Ignores items already connected or connecting. For secured networks a null from the password
    /// prompt means the user cancelled, so nothing is sent; open networks send an empty password
    /// string.
    /// </summary>
    private async Task TryToConnect(WifiItemViewModel wifiItemViewModel)
    {
        if (wifiItemViewModel.IsConnected || wifiItemViewModel.IsConnecting)
        {
            return;
        }

        string? password = null;
        if (wifiItemViewModel.HasPassword)
        {
            password = await Interactions.InputWifiPassword.Handle(wifiItemViewModel.Name);
            if (password is null)
            {
                return;
            }
        }

        var request = new System.Text.Json.Nodes.JsonObject
        {
            ["guid"] = LocalWifiGuid,
            ["ssid"] = wifiItemViewModel.Name,
            ["password"] = password ?? "",
        };
        // Marked connecting before the POST so the item moves up at once. IsConnected is never set
        // here; it only arrives through HandleWlanConnectionChanged.
        wifiItemViewModel.IsConnecting = true;
        try
        {
            WifiItems = WifiItems
                .OrderByDescending(x => x.IsConnected)
                .ThenByDescending(x => x.IsConnecting)
                .ThenByDescending(x => x.SignalQualityFloat64)
                .ToList();
            await UdiClientExtensions.PostJsonIrisAsync(Esb.UdiClient, WlanConnect, request);
        }
        catch (Exception e)
        {
            // A failed POST clears the connecting flag, so the final sort places the item by
            // signal strength again.
            Log.Error($"[WiFi] 连接 {wifiItemViewModel.Name} 失败。", e);
            wifiItemViewModel.IsConnecting = false;
        }

        WifiItems = WifiItems
            .OrderByDescending(x => x.IsConnected)
            .ThenByDescending(x => x.IsConnecting)
            .ThenByDescending(x => x.SignalQualityFloat64)
            .ToList();
    }

    /// <summary>
    /// The bodies and handler delegates must equal those passed to ListenIris in the constructor
    /// for the encoded paths to reach the same handlers.
    /// </summary>
    public void Dispose()
    {
        UdiClientExtensions.UnListenIris(Esb.UdiClient, WlanStateChanged,
            new()
            {
                ["id"] = _wlanStateChangedId,
                ["guid"] = LocalWifiGuid,
            },
            HandleWlanStateChanged);
        UdiClientExtensions.UnListenIris(Esb.UdiClient, WlanOnScan,
            new()
            {
                ["id"] = _wlanOnScanId,
                ["guid"] = LocalWifiGuid,
            },
            HandleWlanOnScan);
        UdiClientExtensions.UnListenIris(Esb.UdiClient, WlanOnConnectionChanged,
            new()
            {
                ["id"] = _wlanOnConnectionChangedId,
                ["guid"] = LocalWifiGuid,
            },
            HandleWlanConnectionChanged);
    }
}
