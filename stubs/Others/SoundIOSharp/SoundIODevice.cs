// Replacement of SoundIOSharp: a libsoundio device (struct SoundIoDevice).
using System.Runtime.InteropServices;
using static SoundIOSharp.SoundIONative;

namespace SoundIOSharp;

public sealed unsafe class SoundIODevice
{
    private readonly Device* _device;

    internal SoundIODevice(Device* device) => _device = device;

    public string Name => Marshal.PtrToStringUTF8(_device->name) ?? "";

    public SoundIODeviceAim Aim => _device->aim;

    public SoundIOFormat CurrentFormat => _device->current_format;

    public int FormatCount => _device->format_count;

    public IEnumerable<SoundIOFormat> Formats => new Span<SoundIOFormat>(_device->formats, _device->format_count).ToArray();

    public int SampleRateCount => _device->sample_rate_count;

    public IEnumerable<SoundIOSampleRateRange> SampleRates =>
        new Span<SoundIOSampleRateRange>(_device->sample_rates, _device->sample_rate_count).ToArray();

    public int LayoutCount => _device->layout_count;

    /// <summary>
    /// A capture stream on this device, with defaults set; set it up, then <see cref="SoundIOInStream.Open"/>.
    /// </summary>
    public SoundIOInStream CreateInStream()
    {
        var stream = soundio_instream_create(_device);
        return stream is null ? throw new OutOfMemoryException("soundio_instream_create failed.") : new SoundIOInStream(stream);
    }

    public void RemoveReference() => soundio_device_unref(_device);
}

public enum SoundIODeviceAim
{
    Input,
    Output,
}

/// <summary>
/// A sample format (enum SoundIoFormat).
/// </summary>
public enum SoundIOFormat
{
    Invalid,
}

/// <summary>
/// A range of sample rates a device supports (struct SoundIoSampleRateRange).
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public readonly struct SoundIOSampleRateRange
{
    private readonly int _min;
    private readonly int _max;

    public int Min => _min;
}
