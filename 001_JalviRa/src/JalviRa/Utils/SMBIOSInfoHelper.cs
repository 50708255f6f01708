using System.Runtime.InteropServices;
using System.Text;
using DotNetCampus.Logging;

namespace JalviRa.Utils;

/// <summary>
/// The computer's product name, serial number and installed memory. On Windows they come from the SMBIOS system
/// information table (GetSystemFirmwareTable) and GetPhysicallyInstalledSystemMemory (the code reads them on Windows
/// only). Read once, by <see cref="EnsureInited"/>.
/// </summary>
public static partial class SMBIOSInfoHelper
{
    private const uint RawSmbiosProvider = 0x52534D42; // 'RSMB'
    private const byte SystemInformationType = 1;

    private static bool _isInited;

    public static string? ProductName { get; private set; }

    public static string? SerialNumber { get; private set; }

    /// <summary>
    /// The installed memory in KB.
    /// </summary>
    public static ulong PhysicallyInstalledSystemMemory { get; private set; }

    public static void EnsureInited()
    {
        if (_isInited)
        {
            return;
        }

        _isInited = true;
        try
        {
            if (OperatingSystem.IsWindows())
            {
                ReadSystemInformation(ReadRawSmbiosTable());
                _ = GetPhysicallyInstalledSystemMemory(out var memory);
                PhysicallyInstalledSystemMemory = memory;
            }
        }
        catch (Exception ex)
        {
            Log.Error("[SMBIOSInfoHelper] Reading the system information failed.", ex);
        }
    }

    /// <summary>
    /// The SMBIOS structures, without the 8-byte RawSMBIOSData header.
    /// </summary>
    private static byte[] ReadRawSmbiosTable()
    {
        var size = GetSystemFirmwareTable(RawSmbiosProvider, 0, null, 0);
        var buffer = new byte[size];
        _ = GetSystemFirmwareTable(RawSmbiosProvider, 0, buffer, size);
        return buffer.Length > 8 ? buffer[8..] : [];
    }

    /// <summary>
    /// Finds the System Information structure (type 1): a header of type and length, the formatted area, then
    /// its strings, each ending in a NUL, the set ending in a second NUL. Byte 5 of the structure is the number of
    /// the product name string, byte 7 that of the serial number (1-based, 0 for none).
    /// </summary>
    private static void ReadSystemInformation(byte[] table)
    {
        var offset = 0;
        while (offset + 4 <= table.Length)
        {
            var type = table[offset];
            var length = table[offset + 1];
            var strings = ReadStrings(table, offset + length, out var next);
            if (type == SystemInformationType && length > 7)
            {
                ProductName = StringAt(strings, table[offset + 5]);
                SerialNumber = StringAt(strings, table[offset + 7]);
                return;
            }

            offset = next;
        }
    }

    private static List<string> ReadStrings(byte[] table, int start, out int next)
    {
        var strings = new List<string>();
        var position = start;
        while (position < table.Length && table[position] != 0)
        {
            var end = Array.IndexOf(table, (byte)0, position);
            end = end < 0 ? table.Length : end;
            strings.Add(Encoding.ASCII.GetString(table, position, end - position).Trim());
            position = end + 1;
        }

        // An empty string set is two NULs; a set ends with one NUL after its last string's.
        next = strings.Count == 0 ? start + 2 : position + 1;
        return strings;
    }

    private static string? StringAt(List<string> strings, byte number) =>
        number >= 1 && number <= strings.Count ? strings[number - 1] : null;

    [LibraryImport("kernel32.dll")]
    private static partial uint GetSystemFirmwareTable(uint firmwareTableProviderSignature, uint firmwareTableId,
        byte[]? firmwareTableBuffer, uint bufferSize);

    [LibraryImport("kernel32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static partial bool GetPhysicallyInstalledSystemMemory(out ulong totalMemoryInKilobytes);
}
