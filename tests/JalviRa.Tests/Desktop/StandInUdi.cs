namespace JalviRa.Tests.Desktop;

/// <summary>
/// The control calls of the UDI stand-in (stubs/Hosts/Udi/UdiHost.cs), sent straight to its loopback address, and
/// waiting for what the program does in the background.
/// </summary>
internal static class StandInUdi
{
    private static readonly HttpClient Direct = new(new SocketsHttpHandler { UseProxy = false });

    /// <summary>
    /// POST <paramref name="path"/>: sets what a GET of it answers, and pushes the body when that changes it.
    /// </summary>
    public static async Task<(int Status, string Body)> PostAsync(Uri udi, string path, string body)
    {
        using var response = await Direct.PostAsync(new Uri(udi, path), new StringContent(body));
        return ((int)response.StatusCode, await response.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// Sends <paramref name="body"/> as a UDI service request for <paramref name="path"/> and returns the answer.
    /// </summary>
    public static Task<(int Status, string Body)> RequestAsync(Uri udi, string path, string body = "") =>
        PostAsync(udi, "/standin/request" + path, body);

    /// <summary>
    /// Pushes <paramref name="body"/> on <paramref name="path"/> every half second until <paramref name="done"/> (the
    /// program's subscription opens in the background, and a push before it is lost).
    /// </summary>
    public static async Task PushUntilAsync(Uri udi, string path, string body, Func<bool> done)
    {
        for (var i = 0; i < 60 && !done(); i++)
        {
            await PostAsync(udi, "/standin/push" + path, body);
            await Task.Delay(500);
        }
    }

    /// <summary>
    /// Waits up to <paramref name="seconds"/> for <paramref name="condition"/>.
    /// </summary>
    public static async Task<bool> WaitUntilAsync(Func<bool> condition, int seconds = 30)
    {
        for (var waited = 0; waited < seconds * 10 && !condition(); waited++)
        {
            await Task.Delay(100);
        }
        return condition();
    }
}
