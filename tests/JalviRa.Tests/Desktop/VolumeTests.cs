/*
 * Checks that the container's audio manager sets the system volume and mute, reads them back, and
 * raises its change events. Each test initialises the manager, picks a value that differs from the
 * current one, subscribes before setting, then waits up to ten seconds for the event.
 */
using JalviRa.Apis.Services.Audio;
using JalviRa.Tests.Support;
using Sytazo.AppHosting.Extensions.DependencyInjection;

namespace JalviRa.Tests.Desktop;

/// <summary>
/// The system volume through the audio manager of the container, on the PulseAudio server that
/// PULSE_SERVER names (.ci/run starts one with a null sink).
/// </summary>
[Collection(JalviRaCollection.Name)]
public class VolumeTests
{
    private readonly IAudioVolumeManager _audio = Container.Current.EnsureGet<IAudioVolumeManager>();

    [Fact]
    public async Task AVolumeSetIsReadBackAndReported()
    {
        Assert.True(await _audio.Init());
        // Whichever of 37 and 52 the volume is not: at 37 it picks 52, at any other value 37, so
        // the set always changes the volume.
        var volume = await _audio.GetVolume() == 37 ? 52 : 37;
        var reported = new TaskCompletionSource<int>();
        // TrySetResult keeps the first value reported, and later events are ignored.
        _audio.VolumeChanged += (_, value) => reported.TrySetResult(value);

        await _audio.SetVolume(volume);

        Assert.Equal(volume, await _audio.GetVolume());
        Assert.Equal(volume, await reported.Task.WaitAsync(TimeSpan.FromSeconds(10)));
    }

    [Fact]
    public async Task MutingIsReadBackAndReported()
    {
        Assert.True(await _audio.Init());
        var mute = !await _audio.GetMute();
        var reported = new TaskCompletionSource<bool>();
        _audio.MuteChanged += (_, value) => reported.TrySetResult(value);

        await _audio.SetMute(mute);

        Assert.Equal(mute, await _audio.GetMute());
        Assert.Equal(mute, await reported.Task.WaitAsync(TimeSpan.FromSeconds(10)));
    }
}
