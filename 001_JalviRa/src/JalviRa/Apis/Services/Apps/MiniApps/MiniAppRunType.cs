namespace JalviRa.Apis.Services.Apps.MiniApps;

/// <summary>
/// How a tool runs, as <see cref="UdiMiniAppInfo.RunType"/> carries it.
/// </summary>
public static class MiniAppRunType
{
    /// <summary>
    /// A web tool.
    /// </summary>
    public const int Web = 0;

    /// <summary>
    /// A tool built into the side bar.
    /// </summary>
    public const int Internal = 1;

    /// <summary>
    /// A program installed on the Linux side.
    /// </summary>
    public const int LinuxApp = 2;

    /// <summary>
    /// A tool of every channel, started through UDI.
    /// </summary>
    public const int InProcess = 3;
}
