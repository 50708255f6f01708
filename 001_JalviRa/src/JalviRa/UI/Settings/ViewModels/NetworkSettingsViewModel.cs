/*
 * Tracks the local Wi-Fi adapter and internet reachability for the network settings page. OnEnter
 * queries the interface list, subscribes to interface-change events that repeat the query, and
 * starts a background probe loop that updates IsConnectedNetwork. OnLeave cancels the loop,
 * unsubscribes and clears the adapter. Calls should alternate, because each OnEnter overwrites the
 * cancellation source that OnLeave cancels.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Avalonia.Media;
using JalviRa.Framework.Input.Commands;
using JalviRa.Apis;
using JalviRa.Framework.Mvvm;
using JalviRa.Utils;
using ReactiveUI;
using CommandWpf = System.Windows.Input.ICommand;

namespace JalviRa.UI.Settings.ViewModels;

public class NetworkSettingsViewModel : ViewModelBase
{
    private const string WlanEnumInterfaceList = "/wlan/enumInterfaceList";
    private const string WlanOnInterfaceChanged = "/wlan/onInterfaceChanged";
    private LocalWifiViewModel? _localLocalWifiViewModel;
    private bool _isConnectedNetwork;
    private CancellationTokenSource? _loopCancellationTokenSource;

    public LocalWifiViewModel? LocalWifiViewModel
    {
        get => _localLocalWifiViewModel;
        // The setter owns the previous adapter view model. It disposes the old one before
        // replacing it, and it skips both disposal and notification when the same instance is
        // assigned again.
        private set
        {
            if (!ReferenceEquals(_localLocalWifiViewModel, value))
            {
                _localLocalWifiViewModel?.Dispose();
                _localLocalWifiViewModel = value;
                this.RaisePropertyChanged(nameof(LocalWifiViewModel));
            }
        }
    }

    public bool IsConnectedNetwork
    {
        get => _isConnectedNetwork;
        private set => this.RaiseAndSetIfChanged(ref _isConnectedNetwork, value);
    }

    public void OnEnter()
    {
        UdiClientExtensions.GetJsonIrisAsync(Esb.UdiClient, WlanEnumInterfaceList)
            .Then(x =>
            {
                // Only the first object in the result array is used. A missing reply, a missing
                // result field or an empty array yields null, which disposes the current adapter.
                LocalWifiViewModel = x?["result"]?.AsArray().OfType<JsonObject>().Select(y => new LocalWifiViewModel(
                    y["guid"]?.GetValue<string>(),
                    y["description"]?.GetValue<string>(),
                    y["macAddress"]?.GetValue<string>()
                )).FirstOrDefault();
            });
        UdiClientExtensions.ListenIris(Esb.UdiClient, WlanOnInterfaceChanged, new JsonObject()
        {
            ["id"] = Guid.NewGuid().ToString(),
        }, HandleWlanOnInterfaceChanged);
        _loopCancellationTokenSource = new CancellationTokenSource();
        Loop(_loopCancellationTokenSource.Token);
    }

    public void OnLeave()
    {
        _loopCancellationTokenSource?.Cancel();
        UdiClientExtensions.UnListenIris(Esb.UdiClient, WlanOnInterfaceChanged, new JsonObject()
        {
            ["id"] = Guid.NewGuid().ToString(),
        }, HandleWlanOnInterfaceChanged);
        LocalWifiViewModel = null;
    }

    private void HandleWlanOnInterfaceChanged(string obj)
    {
        UdiClientExtensions.GetJsonIrisAsync(Esb.UdiClient, WlanEnumInterfaceList)
            .Then(x =>
            {
                LocalWifiViewModel = x?["result"]?.AsArray().OfType<JsonObject>().Select(y => new LocalWifiViewModel(
                    y["guid"]?.GetValue<string>(),
                    y["description"]?.GetValue<string>(),
                    y["macAddress"]?.GetValue<string>()
                )).FirstOrDefault();
            });
    }

    private async Task Loop(CancellationToken cancellationToken)
    {
        var ping = new Ping();
        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                var ipHostEntry = await Dns.GetHostEntryAsync("www.vendor.example");
                // An empty lookup result marks the network offline. Otherwise the state is online
                // only if the first resolved address answers the ping within 3000 ms.
                if (ipHostEntry.AddressList.Length is 0)
                {
                    IsConnectedNetwork = false;
                    continue;
                }

                var pingReply = await ping.SendPingAsync(ipHostEntry.AddressList.First(), 3000);
                IsConnectedNetwork = pingReply.Status is IPStatus.Success;
            }
            catch (Exception)
            {
                // Any DNS or ping exception counts as disconnected instead of ending the loop.
                IsConnectedNetwork = false;
            }
            // Cancellation is checked only at the top of each pass, so one more probe can run
            // after OnLeave.
            await Task.Delay(TimeSpan.FromSeconds(5));
        }
    }

    public CommandWpf OpenNetworkSettingsCommand { get; } = new ActionCommand(() =>
    {
        // UseShellExecute lets the shell resolve the ms-settings URI and open the Windows network
        // settings page, instead of treating it as an executable.
        Process.Start(new ProcessStartInfo("ms-settings:network") { UseShellExecute = true });
    });
}
