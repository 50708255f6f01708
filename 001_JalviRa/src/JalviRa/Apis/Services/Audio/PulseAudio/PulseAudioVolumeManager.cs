using System.Diagnostics;
using System.Runtime.Versioning;
using System.Text.RegularExpressions;
using DotNetCampus.Logging;

namespace JalviRa.Apis.Services.Audio.PulseAudio;

/// <summary>
/// Volume and mute of PulseAudio's default sink, through pactl (PulseAudio or PipeWire's pulse server). Volume is
/// the first channel's percentage. Changes, made here or by anyone, come from "pactl subscribe" on a thread-pool
/// thread with a null sender, each event only when its value differs from the last one seen.
/// </summary>
[SupportedOSPlatform("linux")]
public partial class PulseAudioVolumeManager : IAudioVolumeManager
{
    private const string DefaultSink = "@DEFAULT_SINK@";

    private Process? _subscriber;

    private int _volumeCache;

    private bool _muteCache;

    /// <summary>
    /// 系统的整体音量值发生了变化，值为当前的音量，值为 0~100
    /// </summary>
    public event EventHandler<int>? VolumeChanged;

    /// <summary>
    /// 获取或设置音频扬声器是静音状态
    /// </summary>
    public event EventHandler<bool>? MuteChanged;

    /// <summary>
    /// False when pactl is missing or no sound server answers. The first successful call starts listening for
    /// changes.
    /// </summary>
    public async Task<bool> Init()
    {
        if (await RunPactlAsync("get-sink-volume", DefaultSink) is not { } volumeText)
        {
            return false;
        }

        var mute = await GetMute();
        lock (this)
        {
            if (_subscriber is not null)
            {
                return true;
            }

            _volumeCache = ParseVolume(volumeText);
            _muteCache = mute;
            _subscriber = Process.Start(CreateStartInfo("subscribe"))!;
        }

        _ = Task.Run(() => ReadEventsAsync(_subscriber));
        return true;
    }

    /// <summary>
    /// -1 when there is no default sink.
    /// </summary>
    public async Task<int> GetVolume() => ParseVolume(await RunPactlAsync("get-sink-volume", DefaultSink));

    public async Task<bool> GetMute() => await RunPactlAsync("get-sink-mute", DefaultSink) is { } text
                                         && text.Contains("yes", StringComparison.Ordinal);

    public Task SetVolume(int volume) => RunPactlAsync("set-sink-volume", DefaultSink, $"{volume}%");

    public Task SetMute(bool mute) => RunPactlAsync("set-sink-mute", DefaultSink, mute ? "1" : "0");

    /// <summary>
    /// Reads "Event 'change' on sink #0" lines until the sound server goes away; a change of a sink or of the
    /// server (a new default sink) reads both values again.
    /// </summary>
    private async Task ReadEventsAsync(Process subscriber)
    {
        try
        {
            while (await subscriber.StandardOutput.ReadLineAsync() is { } line)
            {
                if (!line.Contains(" on sink ", StringComparison.Ordinal)
                    && !line.Contains(" on server", StringComparison.Ordinal))
                {
                    continue;
                }

                var volume = await GetVolume();
                if (volume != _volumeCache)
                {
                    _volumeCache = volume;
                    VolumeChanged?.Invoke(null, volume);
                }

                var mute = await GetMute();
                if (mute != _muteCache)
                {
                    _muteCache = mute;
                    MuteChanged?.Invoke(null, mute);
                }
            }
            Log.Warn("[PulseAudio] pactl subscribe ended; volume changes are no longer reported.");
        }
        catch (Exception ex)
        {
            Log.Error("[PulseAudio] Reading sound server events failed.", ex);
        }
    }

    /// <summary>
    /// The standard output of pactl, or null when it cannot run or fails.
    /// </summary>
    private static async Task<string?> RunPactlAsync(params string[] arguments)
    {
        try
        {
            using var process = Process.Start(CreateStartInfo(arguments))!;
            var output = await process.StandardOutput.ReadToEndAsync();
            var error = await process.StandardError.ReadToEndAsync();
            await process.WaitForExitAsync();
            if (process.ExitCode == 0)
            {
                return output;
            }

            Log.Warn($"[PulseAudio] pactl {string.Join(' ', arguments)} failed ({process.ExitCode}): {error.Trim()}");
        }
        catch (Exception ex)
        {
            Log.Warn($"[PulseAudio] pactl {string.Join(' ', arguments)} failed.", ex);
        }

        return null;
    }

    private static ProcessStartInfo CreateStartInfo(params string[] arguments)
    {
        var startInfo = new ProcessStartInfo("pactl")
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        // pactl's own words are parsed, so they must not be translated.
        startInfo.Environment["LC_ALL"] = "C";
        foreach (var argument in arguments)
        {
            startInfo.ArgumentList.Add(argument);
        }

        return startInfo;
    }

    /// <summary>
    /// "Volume: front-left: 32768 /  50% / -18.06 dB, front-right: …" gives 50.
    /// </summary>
    private static int ParseVolume(string? text) =>
        text is not null && PercentRegex().Match(text) is { Success: true } match
            ? int.Parse(match.Groups[1].Value)
            : -1;

    [GeneratedRegex(@"(\d+)%")]
    private static partial Regex PercentRegex();
}
