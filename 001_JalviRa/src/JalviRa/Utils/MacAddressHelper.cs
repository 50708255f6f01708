/*
 * Picks one network interface by type preference and returns its hardware address as
 * colon-separated uppercase hex, caching it in a static field for later calls.
 */
using System.Net.NetworkInformation;

namespace JalviRa.Utils;

public static class MacAddressHelper
{
    private static string? _macAddress;

    public static string? GetMacAddress()
    {
        // Only a non-null result is cached, so when no interface is found the lookup runs again on
        // the next call.
        if (_macAddress != null)
        {
            return _macAddress;
        }
        var macAddress = NetworkInterface.GetAllNetworkInterfaces()
            .OrderBy(x => GetSortIndex(x.NetworkInterfaceType))
            .FirstOrDefault();
        if (macAddress != null)
        {
            // For example, bytes 00 1A 2B become "00:1A:2B".
            _macAddress = string.Join(":", macAddress.GetPhysicalAddress().GetAddressBytes().Select(x => x.ToString("X2")));
            return _macAddress;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Ethernet sorts first, then Wi-Fi, then other types by enum value plus 2, and Tunnel and
    /// Loopback last. OrderBy is stable, so ties keep system order.
    /// </summary>
    static int GetSortIndex(NetworkInterfaceType type) => type switch
    {
        NetworkInterfaceType.Ethernet => 0,
        NetworkInterfaceType.Wireless80211 => 1,
        NetworkInterfaceType.Tunnel => int.MaxValue,
        NetworkInterfaceType.Loopback => int.MaxValue,
        _ => (int)type + 2,
    };
}
