using System.Runtime.Versioning;
using Microsoft.Win32;

namespace JalviRa.Native.Windows.NativeHelpers.Registry;

/// <summary>
/// Reads and writes single registry values. Read returns null when the key or the value is missing.
/// </summary>
[SupportedOSPlatform("windows")]
public static class RegistryScripts
{
    /// <summary>
    /// Reads a value through the registry view of this process.
    /// </summary>
    public static string? Read(RegistryHive hive, string keyPath, string name) =>
        Read(hive, RegistryView.Default, keyPath, name);

    /// <summary>
    /// Reads a value through the 32-bit registry view (WOW6432Node on 64-bit Windows).
    /// </summary>
    public static string? Read32(RegistryHive hive, string keyPath, string name) =>
        Read(hive, RegistryView.Registry32, keyPath, name);

    /// <summary>
    /// Writes a value through the 32-bit registry view, creating the key when it is missing.
    /// </summary>
    public static void Write32(RegistryHive hive, string keyPath, string name, object value,
        RegistryValueKind kind = RegistryValueKind.String)
    {
        using var baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Registry32);
        using var key = baseKey.CreateSubKey(keyPath, true);
        key.SetValue(name, value, kind);
    }

    private static string? Read(RegistryHive hive, RegistryView view, string keyPath, string name)
    {
        using var baseKey = RegistryKey.OpenBaseKey(hive, view);
        using var key = baseKey.OpenSubKey(keyPath);
        return key?.GetValue(name)?.ToString();
    }
}
