using System.Net.NetworkInformation;

namespace JalviRa.Utils;

public static class NetworkStateHelper
{
    /// <summary>
    /// True when a network interface other than loopback or a tunnel is up.
    /// </summary>
    public static Task<bool> IsConnectedAsync() => Task.Run(NetworkInterface.GetIsNetworkAvailable);
}
