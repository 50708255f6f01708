// Replacement of SoundIOSharp: a libsoundio capture stream (struct SoundIoInStream) and the areas
// it is read through.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static SoundIOSharp.SoundIONative;

namespace SoundIOSharp;

public sealed unsafe class SoundIOInStream : IDisposable
{
    private InStream* _stream;
    private GCHandle _self;
    private Action<int, int>? _readCallback;
    private Action? _errorCallback;

    internal SoundIOInStream(InStream* stream)
    {
        _stream = stream;
        // libsoundio calls back on its own thread with the stream; userdata leads back here.
        _self = GCHandle.Alloc(this);
        _stream->userdata = GCHandle.ToIntPtr(_self);
    }

    public int SampleRate
    {
        get => _stream->sample_rate;
        set => _stream->sample_rate = value;
    }

    public SoundIOFormat Format
    {
        get => _stream->format;
        set => _stream->format = value;
    }

    public SoundIOChannelLayout Layout => new(_stream->layout.channel_count);

    public int BytesPerFrame => _stream->bytes_per_frame;

    public int BytesPerSample => _stream->bytes_per_sample;

    public double SoftwareLatency => _stream->software_latency;

    /// <summary>
    /// Called on libsoundio's thread when the stream fails.
    /// </summary>
    public Action? ErrorCallback
    {
        get => _errorCallback;
        set
        {
            _errorCallback = value;
            _stream->error_callback = value is null ? null : &OnError;
        }
    }

    /// <summary>
    /// Called on libsoundio's thread with the least and most frames to read now.
    /// </summary>
    public Action<int, int>? ReadCallback
    {
        get => _readCallback;
        set
        {
            _readCallback = value;
            _stream->read_callback = value is null ? null : &OnRead;
        }
    }

    public void Open() => Check(soundio_instream_open(_stream), nameof(Open));

    public void Start() => Check(soundio_instream_start(_stream), nameof(Start));

    /// <summary>
    /// Asks for <paramref name="frameCount"/> frames; on return it holds how many the areas hold.
    /// </summary>
    public SoundIOChannelAreas BeginRead(ref int frameCount)
    {
        ChannelArea* areas;
        var count = frameCount;
        Check(soundio_instream_begin_read(_stream, &areas, &count), nameof(BeginRead));
        frameCount = count;
        return new SoundIOChannelAreas(areas);
    }

    public void EndRead() => Check(soundio_instream_end_read(_stream), nameof(EndRead));

    public void Dispose()
    {
        if (_stream is not null)
        {
            soundio_instream_destroy(_stream);
            _stream = null;
            _self.Free();
        }
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
    private static void OnRead(InStream* stream, int frameCountMin, int frameCountMax) =>
        ((SoundIOInStream)GCHandle.FromIntPtr(stream->userdata).Target!)._readCallback?.Invoke(frameCountMin, frameCountMax);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvCdecl)])]
    private static void OnError(InStream* stream, int error) =>
        ((SoundIOInStream)GCHandle.FromIntPtr(stream->userdata).Target!)._errorCallback?.Invoke();
}

public readonly struct SoundIOChannelLayout(int channelCount)
{
    public int ChannelCount { get; } = channelCount;
}

/// <summary>
/// The areas of one read: one per channel; empty where the stream has a hole (overflow).
/// </summary>
public readonly unsafe struct SoundIOChannelAreas
{
    private readonly ChannelArea* _areas;

    internal SoundIOChannelAreas(ChannelArea* areas) => _areas = areas;

    public bool IsEmpty => _areas is null;

    public SoundIOChannelArea GetArea(int channel) => new(_areas + channel);
}

/// <summary>
/// One channel's area; moving <see cref="Pointer"/> by <see cref="Step"/> moves libsoundio's own
/// pointer to the next frame.
/// </summary>
public readonly unsafe struct SoundIOChannelArea
{
    private readonly ChannelArea* _area;

    internal SoundIOChannelArea(ChannelArea* area) => _area = area;

    public IntPtr Pointer
    {
        get => _area->ptr;
        set => _area->ptr = value;
    }

    public int Step => _area->step;
}
