// Replacement of SoundIOSharp: microphone capture through libsoundio (Debian's libsoundio2),
// only the members JalviRa's MicrophoneCapture uses.
using static SoundIOSharp.SoundIONative;

namespace SoundIOSharp;

/// <summary>
/// A libsoundio context: connects to the first sound backend that works and lists its devices.
/// </summary>
public sealed class SoundIO : IDisposable
{
    private nint _soundIo = soundio_create();

    /// <summary>
    /// Connects to a backend (JACK, PulseAudio, ALSA, then the dummy one).
    /// </summary>
    public void Connect() => Check(soundio_connect(_soundIo), nameof(Connect));

    /// <summary>
    /// Updates the device lists.
    /// </summary>
    public void FlushEvents() => soundio_flush_events(_soundIo);

    public int InputDeviceCount => soundio_input_device_count(_soundIo);

    /// <summary>
    /// The default input device, -1 when there is none.
    /// </summary>
    public int DefaultInputDeviceIndex => soundio_default_input_device_index(_soundIo);

    /// <summary>
    /// The input device at <paramref name="index"/>, with a reference the caller removes.
    /// </summary>
    public unsafe SoundIODevice GetInputDevice(int index)
    {
        var device = soundio_get_input_device(_soundIo, index);
        return device is null ? throw new ArgumentOutOfRangeException(nameof(index), index, "No such input device.") : new SoundIODevice(device);
    }

    public SoundIORingBuffer CreateRingBuffer(int capacity) => new(soundio_ring_buffer_create(_soundIo, capacity));

    public void Dispose()
    {
        if (_soundIo != 0)
        {
            soundio_destroy(_soundIo);
            _soundIo = 0;
        }
    }
}

/// <summary>
/// A ring buffer of libsoundio.
/// </summary>
public sealed class SoundIORingBuffer
{
    private readonly nint _ringBuffer;

    internal SoundIORingBuffer(nint ringBuffer) =>
        _ringBuffer = ringBuffer != 0 ? ringBuffer : throw new OutOfMemoryException("soundio_ring_buffer_create failed.");

    /// <summary>
    /// How many bytes can be written now.
    /// </summary>
    public int FreeCount => soundio_ring_buffer_free_count(_ringBuffer);
}
