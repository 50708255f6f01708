using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Avalonia.Controls;
using Avalonia.Platform;
using Avalonia.Threading;
using JalviRa.Tests.Support;

namespace JalviRa.Tests.Settings;

/// <summary>
/// What the settings tests share: a screen to open windows on, waiting on the UI thread, and the UDI stand-in's
/// control calls.
/// </summary>
internal static class SettingsTestHelpers
{
    private static readonly HttpClient Direct = new(new SocketsHttpHandler { UseProxy = false });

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

    /// <summary>
    /// Sets what the UDI stand-in answers on <paramref name="path"/> (and pushes it).
    /// </summary>
    public static async Task UdiSetAsync(JalviRaFixture fixture, string path, string body)
    {
        using var response = await Direct.PostAsync(new Uri(fixture.Udi.Address, "standin/push" + path), new StringContent(body));
        response.EnsureSuccessStatusCode();
    }

    /// <summary>
    /// What the UDI stand-in answers on <paramref name="path"/>, or null.
    /// </summary>
    public static async Task<JsonNode?> UdiGetAsync(JalviRaFixture fixture, string path)
    {
        using var response = await Direct.GetAsync(new Uri(fixture.Udi.Address, path.TrimStart('/')));
        return response.IsSuccessStatusCode ? JsonNode.Parse(await response.Content.ReadAsStringAsync()) : null;
    }
}
