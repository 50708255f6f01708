/*
 * Supplies the values the OTA updater passes to the update SDK: app name, app key from the client
 * edition, the current version and a cached MAC address. Marker files on the desktop can override
 * both the version and the MAC address. Both fall back to defaults instead of throwing.
 */
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using DotNetCampus.Logging;

namespace JalviRa.Apis.Services.OTA.Windows;

internal static class IotConfig
{
    private static string? _mac;
    private const string TestFile = "JalviRaUpdateTest.txt";
    private const string DefaultMac = "99:99:99:99:99:99";

    public static string Mac
    {
        // Computed on first access and then cached.
        get => _mac ??= TryToGetMac();
    }

    public static string IotUpdateAppName
    {
        get => "JalviRa";
    }

    public static string IotOtaAppKey
    {
        get => ClientEdition.Current.Properties.WindowsIotAppKey;
    }

    public static string GetVersion()
    {
        try
        {
            // The desktop file's text must parse as a System.Version, such as "1.2.3". Text that
            // fails to parse falls through to the catch block, which returns the app's real
            // version.
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), TestFile);
            if (File.Exists(path))
            {
                var text = File.ReadAllText(path);
                return System.Version.Parse(text).ToString();
            }

            return Esb.AppInfo.Version;
        }
        catch (Exception)
        {
            return Esb.AppInfo.Version;
        }
    }

    private static string TryToGetMac()
    {
        try
        {
            // If this desktop file exists, the fixed default address is returned.
            if (File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "UpdateTest.txt")))
            {
                return DefaultMac;
            }

            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface networkInterface in networkInterfaces)
            {
                string physicalAddress = networkInterface.GetPhysicalAddress().ToString();
                // Uses the first interface with a non-empty address. For example, "001A2B3C4D5E"
                // gets a colon after every two characters, then the trailing colon is dropped,
                // giving "00:1A:2B:3C:4D:5E".
                if (physicalAddress.Length > 0)
                {
                    string mac = Regex.Replace(physicalAddress, ".{2}", "$0:");
                    _mac = mac.Remove(mac.Length - 1);
                    return _mac;
                }
            }

            return DefaultMac;
        }
        catch (Exception e)
        {
            Log.Warn("Try to get mac info error.", e);
            return DefaultMac;
        }
    }
}
