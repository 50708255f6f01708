// Replacement of LibUsbDotNet: the libusb-1.0 calls and descriptor structs (libusb.h) it rests on.
using System.Runtime.InteropServices;

namespace LibUsbDotNet.LibUsb;

internal static unsafe class LibUsbNative
{
    private const string LibUsb = "libusb-1.0.so.0";

    [DllImport(LibUsb)]
    internal static extern int libusb_init(out nint context);

    [DllImport(LibUsb)]
    internal static extern void libusb_exit(nint context);

    [DllImport(LibUsb)]
    internal static extern nint libusb_get_device_list(nint context, out nint list);

    [DllImport(LibUsb)]
    internal static extern void libusb_free_device_list(nint list, int unrefDevices);

    [DllImport(LibUsb)]
    internal static extern int libusb_get_device_descriptor(nint device, out DeviceDescriptor descriptor);

    [DllImport(LibUsb)]
    internal static extern int libusb_get_config_descriptor(nint device, byte configIndex, out ConfigDescriptor* config);

    [DllImport(LibUsb)]
    internal static extern void libusb_free_config_descriptor(ConfigDescriptor* config);

    [StructLayout(LayoutKind.Sequential)]
    internal struct DeviceDescriptor
    {
        public byte bLength;
        public byte bDescriptorType;
        public ushort bcdUSB;
        public byte bDeviceClass;
        public byte bDeviceSubClass;
        public byte bDeviceProtocol;
        public byte bMaxPacketSize0;
        public ushort idVendor;
        public ushort idProduct;
        public ushort bcdDevice;
        public byte iManufacturer;
        public byte iProduct;
        public byte iSerialNumber;
        public byte bNumConfigurations;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct ConfigDescriptor
    {
        public byte bLength;
        public byte bDescriptorType;
        public ushort wTotalLength;
        public byte bNumInterfaces;
        public byte bConfigurationValue;
        public byte iConfiguration;
        public byte bmAttributes;
        public byte MaxPower;
        public Interface* @interface;
        public byte* extra;
        public int extra_length;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct Interface
    {
        public InterfaceDescriptor* altsetting;
        public int num_altsetting;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct InterfaceDescriptor
    {
        public byte bLength;
        public byte bDescriptorType;
        public byte bInterfaceNumber;
        public byte bAlternateSetting;
        public byte bNumEndpoints;
        public byte bInterfaceClass;
        public byte bInterfaceSubClass;
        public byte bInterfaceProtocol;
        public byte iInterface;
        /// <summary>
        /// Kept as a bare pointer where libusb.h declares a pointer to libusb_endpoint_descriptor,
        /// so endpoints cannot be read through this struct, though the layout still matches because
        /// only the pointer is stored.
        /// </summary>
        public nint endpoint;
        public byte* extra;
        public int extra_length;
    }
}
