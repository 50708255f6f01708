// Replacement of LibUsbDotNet (v3 API, LibUsbDotNet.LibUsb): a USB device and its descriptors,
// read through libusb-1.0.
namespace LibUsbDotNet.LibUsb;

public interface IUsbDevice
{
    int VendorId { get; }

    int ProductId { get; }

    UsbDeviceInfo Info { get; }
}

internal sealed class UsbDevice(nint device, LibUsbNative.DeviceDescriptor descriptor) : IUsbDevice
{
    private UsbDeviceInfo? _info;

    public int VendorId => descriptor.idVendor;

    public int ProductId => descriptor.idProduct;

    /// <summary>
    /// Read when first asked for, while the device list still holds the device.
    /// </summary>
    public UsbDeviceInfo Info => _info ??= new UsbDeviceInfo(descriptor.bcdDevice, ReadConfigurations());

    private unsafe List<UsbConfigInfo> ReadConfigurations()
    {
        var configurations = new List<UsbConfigInfo>();
        for (byte index = 0; index < descriptor.bNumConfigurations; index++)
        {
            if (LibUsbNative.libusb_get_config_descriptor(device, index, out var config) != 0)
            {
                continue;
            }

            var interfaces = new List<UsbInterfaceInfo>();
            for (var i = 0; i < config->bNumInterfaces; i++)
            {
                var usbInterface = config->@interface[i];
                for (var a = 0; a < usbInterface.num_altsetting; a++)
                {
                    interfaces.Add(new UsbInterfaceInfo(usbInterface.altsetting[a].bInterfaceClass));
                }
            }

            configurations.Add(new UsbConfigInfo(interfaces));
            LibUsbNative.libusb_free_config_descriptor(config);
        }

        return configurations;
    }
}

/// <summary>
/// What the device descriptor tells: the release number and the configurations.
/// </summary>
public sealed class UsbDeviceInfo(ushort device, IReadOnlyList<UsbConfigInfo> configurations)
{
    /// <summary>
    /// The device's release number (bcdDevice).
    /// </summary>
    public ushort Device { get; } = device;

    public IReadOnlyList<UsbConfigInfo> Configurations { get; } = configurations;
}

public sealed class UsbConfigInfo(IReadOnlyList<UsbInterfaceInfo> interfaces)
{
    /// <summary>
    /// Every interface descriptor of the configuration, alternate settings included.
    /// </summary>
    public IReadOnlyList<UsbInterfaceInfo> Interfaces { get; } = interfaces;
}

public sealed class UsbInterfaceInfo(byte @class)
{
    /// <summary>
    /// The interface class (bInterfaceClass), e.g. 0x0E for video.
    /// </summary>
    public byte Class { get; } = @class;
}
