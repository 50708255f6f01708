// Replacement of Sytazo.Mcu: finds the board's MCU among the USB devices the kernel lists in
// /sys/bus/usb/devices (Linux); elsewhere, and where no such device is plugged in, it finds none.
namespace Sytazo.Mcu;

/// <summary>
/// Looks for the board's MCU, a USB device of the maker's vendor id.
/// </summary>
public static class McuHunter
{
    /// <summary>
    /// The maker's USB vendor id (0x1FF7), the one HardwareRecognizer filters on.
    /// </summary>
    internal const int VendorId = 8183;

    private const string UsbDevicesFolder = "/sys/bus/usb/devices";

    private static UsbId? _mcu;

    /// <summary>
    /// The sixth-generation MCU. The code names no product id for it; 0x0006 is this replacement's.
    /// </summary>
    public static UsbId McuVI { get; } = new(0x0006, VendorId, "McuVI", 0x0600);

    /// <summary>
    /// The sixth-generation MCU of the overseas boards; 0x1006 is this replacement's product id.
    /// </summary>
    public static UsbId McuVIAbroad { get; } = new(0x1006, VendorId, "McuVIAbroad", 0x0600);

    /// <summary>
    /// Returns the MCU found before, else looks for it now; null while there is none.
    /// </summary>
    public static UsbId? GetOrFindMcu() => _mcu ??= FindMcu();

    private static UsbId? FindMcu()
    {
        if (!Directory.Exists(UsbDevicesFolder))
        {
            return null;
        }

        foreach (var device in Directory.EnumerateDirectories(UsbDevicesFolder).Order())
        {
            if (ReadHex(device, "idVendor") is VendorId
                && ReadHex(device, "idProduct") is { } productId
                && ReadHex(device, "bcdDevice") is { } revision)
            {
                return new UsbId(productId, VendorId, ReadText(device, "product") ?? "", (ushort)revision);
            }
        }

        return null;
    }

    private static int? ReadHex(string device, string attribute) =>
        int.TryParse(ReadText(device, attribute), System.Globalization.NumberStyles.HexNumber, null, out var value) ? value : null;

    private static string? ReadText(string device, string attribute)
    {
        var file = Path.Combine(device, attribute);
        return File.Exists(file) ? File.ReadAllText(file).Trim() : null;
    }
}
