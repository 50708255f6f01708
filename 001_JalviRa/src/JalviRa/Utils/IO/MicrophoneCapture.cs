/*
 * Captures raw microphone audio through libsoundio and passes it to subscribers as byte arrays.
 * Start must run first. It connects a SoundIO context, picks an input device by name patterns and
 * opens a stream on it. Its read callback copies each batch of frames into an interleaved buffer
 * and raises DataReceived, and stream errors raise CaptureError. The context, device and stream
 * created by Start stay in the fields until Dispose releases them.
 */
using SoundIOSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using DotNetCampus.Logging;

namespace JalviRa.Utils.IO;

/// <summary>
/// 从麦克风获取音频
/// </summary>
public class MicrophoneCapture : IDisposable
{
    private SoundIO _soundIo;
    private SoundIODevice _microphone;
    private SoundIOInStream _microphoneStream;
    public event EventHandler<byte[]>? DataReceived;

    public event EventHandler CaptureError;

    // 麦克风阵列在各种机型上有不同的名称
    // Win32 Intel Smart Sound驱动 设备管理器 麦克风阵列 Intel(R) Smart Sound 技术(Intel(R) SST) 音频功能设备
    // UOS Intel Comet Lake 910CV1 麦克风阵列 Intel HD Audio CML-LP
    // UOS 飞腾 DX300S MC5 Capture Input terminal Source/Sink
    // UOS 飞腾 PC-202 声卡 麦克风阵列 Built-in Audio
    // UOS 飞腾 DX300S MC15 DX300S MC15内部 Mike
    private const string SourceLink = "Source/Sink";
    private const string BuiltInAudio = "Built-in Audio";
    private const string Mc15 = "MC15";
    public static string Mc15MicrophoneNamePattern = ".* \\(.*MC15\\)";

    /// <summary>
    /// Plain strings here work as substring regexes. Both the name and the pattern are lowercased,
    /// so matching is case-insensitive.
    /// </summary>
    private static readonly List<string> HighPriorityMicrophoneNamePatterns =
    [
        "Capture Input terminal \\(.*Source/Sink\\)",
        "麦克风阵列 \\(.*Built-in Audio\\)",
        Mc15MicrophoneNamePattern,
        SourceLink,
        BuiltInAudio,
        Mc15
    ];
    
    [DllImport("libdl.so.2", ExactSpelling = true)]
    public static extern IntPtr dlopen(string filename, int flags);
    
    /// <summary>
    /// On Linux, this loads the libsoundio.so stored in the application startup folder before any
    /// instance is used.
    /// </summary>
    static MicrophoneCapture()
    {
        // soundio 依赖 libasound.so.2，但从 UOS 2023 升级 UOS 1040e4 后不存在该文件。这里手动加载 libsoundio.so
        if (OperatingSystem.IsLinux())
        {
            var p = Path.Combine(Apis.Esb.Path.ApplicationStartupPath, "libsoundio.so");
            dlopen(p, 0);
        }
    }
    
    public void Start()
    {
        _soundIo = new SoundIO();
        _soundIo.Connect();
        _soundIo.FlushEvents();

        // 根据普遍规律，总是优先选择输入设备列表中的第1个
        // API 序号 API 全称 API 简称
        // 1 ALSA Advanced Linux Sound Architecture ALSA
        // 2 CoreAudio Core Audio Technologies CoreAudio
        // 3 JACK JACK Audio Connection Kit JACK
        // 4 MME Windows Multimedia MME
        // 5 WASAPI Windows Audio Session WASAPI
        // 6 DirectSound DirectSound DirectSound
        // 7 OSS Open Sound System OSS
        // 8 PuleAudio Pulse Audio PulseAudio
        var inputAudioDevices = new List<AudioDevice>();
        for (int i = 0; i < _soundIo.InputDeviceCount; ++i)
        {
            SoundIODevice soundIoDevice = _soundIo.GetInputDevice(i);
            Log.Info($"[MicrophoneCapture] Find Input Device: {i} {soundIoDevice.Name} {soundIoDevice.Aim} {soundIoDevice.CurrentFormat} formatCount:{soundIoDevice.FormatCount} " +
                     $"sampleRateCount:{soundIoDevice.SampleRateCount} layoutCount:{soundIoDevice.LayoutCount}");
            // Only devices with at least one format, layout and sample rate become candidates.
            // DeviceNumber keeps the original index, which GetInputDevice expects.
            if (soundIoDevice is { FormatCount: > 0, LayoutCount: > 0, SampleRateCount: > 0 })
            {
                inputAudioDevices.Add(new AudioDevice(soundIoDevice.Name, i));
            }
        }

        // The fallback is the first usable device, or the system default input when no device
        // qualifies.
        int deviceIndex =
            inputAudioDevices.Any()
                ? inputAudioDevices[0].DeviceNumber
                : _soundIo.DefaultInputDeviceIndex;

        // The loop has no break, so the last matching pattern in the list decides. For example, if
        // one device matches the Built-in Audio regex and another contains MC15, the MC15 device
        // wins.
        foreach (string namePattern in HighPriorityMicrophoneNamePatterns)
        {
            var highPriority = inputAudioDevices?.FirstOrDefault(x =>
                x.Name != null && Regex.IsMatch(x.Name.ToLower(), namePattern.ToLower()));
            if (highPriority != null)
            {
                Log.Info($"[MicrophoneCapture] Select Input Device: {highPriority.DeviceNumber} {highPriority.Name}");
                deviceIndex = highPriority.DeviceNumber;
            }
        }

        _microphone = _soundIo.GetInputDevice(deviceIndex);
        _microphoneStream = _microphone.CreateInStream();
        // The sample rate is the minimum of the first supported range. The current format is
        // preferred, otherwise the first listed format is used.
        if (_microphone.SampleRateCount > 0)
            _microphoneStream.SampleRate = _microphone.SampleRates.First().Min;
        if (_microphone.CurrentFormat != SoundIOFormat.Invalid)
            _microphoneStream.Format = _microphone.CurrentFormat;
        else if (_microphone.FormatCount > 0)
            _microphoneStream.Format = _microphone.Formats.First();
        Log.Info($"[MicrophoneCapture] Select Input Device: {deviceIndex} {_microphoneStream.SampleRate} {_microphoneStream.Format}");
        _microphoneStream.ErrorCallback = () =>
        {
            Log.Error("[MicrophoneCapture] MicrophoneStream ErrorCallback invoked");
            CaptureError?.Invoke(this, EventArgs.Empty);
        };
        _microphoneStream.Open();

        // Capacity is 0.1 seconds of audio in bytes. For example, 48000 Hz with 4-byte frames
        // gives 19200.
        int capacity = (int)(0.1 * _microphoneStream.SampleRate * _microphoneStream.BytesPerFrame);
        SoundIORingBuffer ringBuffer = _soundIo.CreateRingBuffer(capacity);
        _microphoneStream.ReadCallback = (frameCountMin, frameCountMax) =>
        {
            // The frame count is capped by the ring buffer's free bytes divided by the frame size
            // and by frameCountMax. For example, 19200 free bytes at 4 bytes per frame allow 4800
            // frames.
            int frameCount = Math.Min(ringBuffer.FreeCount / _microphoneStream.BytesPerFrame, frameCountMax);
            byte[] dataBytes = new byte[_microphoneStream.BytesPerFrame * frameCount];
            int framesLeft = frameCount;
            do
            {
                int writeFrames = framesLeft;
                // BeginRead may return fewer frames than asked, so the loop repeats. If it returns
                // zero frames, the callback exits without EndRead or DataReceived.
                SoundIOChannelAreas areas = _microphoneStream.BeginRead(ref writeFrames);
                if (writeFrames == 0)
                    return;
                // Frames from an empty area set keep the zeros that the new array starts with.
                if (areas.IsEmpty)
                {
                    Log.Debug("[MicrophoneCapture] areas.IsEmpty");
                }
                else
                    for (int frame = 0; frame < writeFrames; ++frame)
                    {
                        int channelCount = _microphoneStream.Layout.ChannelCount;
                        int sampleSize = _microphoneStream.BytesPerSample;
                        for (int channel = 0; channel < channelCount; ++channel)
                        {
                            SoundIOChannelArea channelArea = areas.GetArea(channel);
                            unsafe
                            {
                                fixed (byte* dataBytesPtr = dataBytes)
                                {
                                    byte* channelAreaPointer = (byte*)channelArea.Pointer;
                                    // The output is interleaved: offset = (frames already read +
                                    // frame) × BytesPerFrame + channel × sampleSize. For example,
                                    // with stereo 16-bit audio, frame 3 of the first batch on
                                    // channel 1 gives 3×4 + 1×2 = 14.
                                    byte* dataBytesSamplePtr =
                                        dataBytesPtr + (frameCount - framesLeft + frame) * _microphoneStream.BytesPerFrame + channel * sampleSize;
                                    for (int sample = 0; sample < sampleSize; ++sample)
                                    {
                                        *dataBytesSamplePtr = *channelAreaPointer;
                                        ++dataBytesSamplePtr;
                                        ++channelAreaPointer;
                                    }
                                }
                            }

                            // Step is the byte distance between consecutive samples of one
                            // channel.
                            channelArea.Pointer += channelArea.Step;
                        }
                    }

                _microphoneStream.EndRead();
                framesLeft -= writeFrames;
            } while (framesLeft > 0);

            DataReceived?.Invoke(this, dataBytes);
        };
        _microphoneStream.Start();

        Log.Info(
            $"[MicrophoneCapture] Start MicrophoneCapture! {_microphone.Name} {_microphoneStream.Format} {_microphoneStream.SampleRate} {_microphoneStream.SoftwareLatency} {_microphoneStream.Layout.ChannelCount} ");
        
    }

    internal record AudioDevice (string Name, int DeviceNumber);

    /// <summary>
    /// The null checks let Dispose run even if Start never ran. The stream is released before the
    /// device and the context.
    /// </summary>
    public void Dispose()
    {
        _microphoneStream?.Dispose();
        _microphone?.RemoveReference();
        _soundIo?.Dispose();
    }
}
