// Replacement of SoundIOSharp: the libsoundio calls and structs (soundio.h) it rests on.
using System.Runtime.InteropServices;

namespace SoundIOSharp;

internal static unsafe class SoundIONative
{
    private const string LibSoundIo = "libsoundio.so.2";

    internal static void Check(int error, string operation)
    {
        if (error != 0)
        {
            throw new InvalidOperationException($"{operation}: {Marshal.PtrToStringUTF8(soundio_strerror(error))}");
        }
    }

    [DllImport(LibSoundIo)]
    internal static extern nint soundio_create();

    [DllImport(LibSoundIo)]
    internal static extern void soundio_destroy(nint soundIo);

    [DllImport(LibSoundIo)]
    internal static extern int soundio_connect(nint soundIo);

    [DllImport(LibSoundIo)]
    internal static extern void soundio_flush_events(nint soundIo);

    [DllImport(LibSoundIo)]
    internal static extern nint soundio_strerror(int error);

    [DllImport(LibSoundIo)]
    internal static extern int soundio_input_device_count(nint soundIo);

    [DllImport(LibSoundIo)]
    internal static extern int soundio_default_input_device_index(nint soundIo);

    [DllImport(LibSoundIo)]
    internal static extern Device* soundio_get_input_device(nint soundIo, int index);

    [DllImport(LibSoundIo)]
    internal static extern void soundio_device_unref(Device* device);

    [DllImport(LibSoundIo)]
    internal static extern nint soundio_ring_buffer_create(nint soundIo, int requestedCapacity);

    [DllImport(LibSoundIo)]
    internal static extern int soundio_ring_buffer_free_count(nint ringBuffer);

    [DllImport(LibSoundIo)]
    internal static extern InStream* soundio_instream_create(Device* device);

    [DllImport(LibSoundIo)]
    internal static extern void soundio_instream_destroy(InStream* stream);

    [DllImport(LibSoundIo)]
    internal static extern int soundio_instream_open(InStream* stream);

    [DllImport(LibSoundIo)]
    internal static extern int soundio_instream_start(InStream* stream);

    [DllImport(LibSoundIo)]
    internal static extern int soundio_instream_begin_read(InStream* stream, ChannelArea** areas, int* frameCount);

    [DllImport(LibSoundIo)]
    internal static extern int soundio_instream_end_read(InStream* stream);

    [StructLayout(LayoutKind.Sequential)]
    internal struct ChannelLayout
    {
        public nint name;
        public int channel_count;
        public fixed int channels[24];
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct Device
    {
        public nint soundio;
        public nint id;
        public nint name;
        public SoundIODeviceAim aim;
        public ChannelLayout* layouts;
        public int layout_count;
        public ChannelLayout current_layout;
        public SoundIOFormat* formats;
        public int format_count;
        public SoundIOFormat current_format;
        public SoundIOSampleRateRange* sample_rates;
        public int sample_rate_count;
        public int sample_rate_current;
        public double software_latency_min;
        public double software_latency_max;
        public double software_latency_current;
        public byte is_raw;
        public int ref_count;
        public int probe_error;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct InStream
    {
        public Device* device;
        public SoundIOFormat format;
        public int sample_rate;
        public ChannelLayout layout;
        public double software_latency;
        public nint userdata;
        public delegate* unmanaged[Cdecl]<InStream*, int, int, void> read_callback;
        public delegate* unmanaged[Cdecl]<InStream*, void> overflow_callback;
        public delegate* unmanaged[Cdecl]<InStream*, int, void> error_callback;
        public nint name;
        public byte non_terminal_hint;
        public int bytes_per_frame;
        public int bytes_per_sample;
        public int layout_error;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct ChannelArea
    {
        public nint ptr;
        public int step;
    }
}
