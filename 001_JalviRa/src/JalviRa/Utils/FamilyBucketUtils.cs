/*
 * Reads the DisplayVersion of one fixed uninstall entry in the 32-bit view of HKEY_LOCAL_MACHINE.
 * It returns an empty string on non-Windows systems, or when the key or string value is absent.
 */
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace JalviRa.Utils;

public static class FamilyBucketUtils
{
    public static string GetFamilyBucketVersion()
    {
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            using (var regBaseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            using (var uninstallKey = regBaseKey.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\{4B7711E8-2866-4A13-BDE2-C7F463C12D45}"))
            {
                if (uninstallKey?.GetValue("DisplayVersion") is string version)
                {
                    return version;
                }
            }
        }

        return string.Empty;
    }
}
