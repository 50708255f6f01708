// Replacement of LibUsbDotNet (v3 API, LibUsbDotNet.LibUsb): USB device enumeration through
// libusb-1.0 (Debian's libusb-1.0-0), only the members JalviRa uses.
namespace LibUsbDotNet.LibUsb;

/// <summary>
/// A libusb session. Where libusb can't start (no usbfs), <see cref="List"/> finds nothing and
/// returns null.
/// </summary>
public sealed class UsbContext : IDisposable
{
    private nint _context;

    public UsbContext()
    {
        if (LibUsbNative.libusb_init(out var context) == 0)
        {
            _context = context;
        }
    }

    /// <summary>
    /// The devices on the USB buses now; null when libusb can't list them.
    /// </summary>
    public UsbDeviceCollection? List()
    {
        if (_context == 0 || LibUsbNative.libusb_get_device_list(_context, out var list) < 0)
        {
            return null;
        }

        return new UsbDeviceCollection(list);
    }

    public void Dispose()
    {
        if (_context != 0)
        {
            LibUsbNative.libusb_exit(_context);
            _context = 0;
        }
    }
}

/// <summary>
/// The devices of one <see cref="UsbContext.List"/> call; holds libusb's references to them until disposed.
/// </summary>
public sealed class UsbDeviceCollection : IDisposable, IEnumerable<IUsbDevice>
{
    private nint _list;
    private readonly List<IUsbDevice> _devices = [];

    internal UsbDeviceCollection(nint list)
    {
        _list = list;
        // The list ends with a null device.
        for (var i = 0; System.Runtime.InteropServices.Marshal.ReadIntPtr(list, i * nint.Size) is var device && device != 0; i++)
        {
            if (LibUsbNative.libusb_get_device_descriptor(device, out var descriptor) == 0)
            {
                _devices.Add(new UsbDevice(device, descriptor));
            }
        }
    }

    public IEnumerator<IUsbDevice> GetEnumerator() => _devices.GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

    public void Dispose()
    {
        if (_list != 0)
        {
            LibUsbNative.libusb_free_device_list(_list, 1);
            _list = 0;
        }
    }
}
