// Replacement of Sytazo.Mcu: the USB id of the board's MCU.
namespace Sytazo.Mcu;

/// <summary>
/// A USB device id: vendor and product id, product name and release number (bcdDevice).
/// </summary>
public sealed class UsbId(int productId, int vendorId, string name, ushort revision)
{
    public int Pid { get; } = productId;

    public int Vid { get; } = vendorId;

    public string DeviceName { get; } = name;

    /// <summary>
    /// The release number in BCD, e.g. 0x0702 for 7.02.
    /// </summary>
    public ushort Revision { get; } = revision;

    /// <summary>
    /// Whether <paramref name="other"/> is the same MCU: same vendor and product id, any release.
    /// </summary>
    public bool IsSameMcu(UsbId other) => Vid == other.Vid && Pid == other.Pid;
}
