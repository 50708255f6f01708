using Avalonia.Controls;
using Avalonia.Platform;
using Avalonia.Threading;

namespace JalviRa.Tests.Settings;

/// <summary>
/// What the settings tests share: a screen to open windows on, and waiting on the UI thread.
/// </summary>
internal static class SettingsTestHelpers
{
    /// <summary>
    /// The headless platform's screen.
    /// </summary>
    public static Screen Screen()
    {
        var window = new Window();
        var screen = window.Screens.Primary ?? window.Screens.All[0];
        window.Close();
        return screen;
    }

    /// <summary>
    /// Runs the UI thread's jobs until <paramref name="condition"/> holds; fails after 10 seconds.
    /// </summary>
    public static Task WaitUntil(Func<bool> condition) => WaitUntil(() => Task.FromResult(condition()));

    /// <inheritdoc cref="WaitUntil(Func{bool})"/>
    public static async Task WaitUntil(Func<Task<bool>> condition)
    {
        for (var waited = TimeSpan.Zero; !await condition(); waited += TimeSpan.FromMilliseconds(50))
        {
            Assert.True(waited < TimeSpan.FromSeconds(10), "timed out");
            Dispatcher.UIThread.RunJobs();
            await Task.Delay(50);
        }
    }
}
