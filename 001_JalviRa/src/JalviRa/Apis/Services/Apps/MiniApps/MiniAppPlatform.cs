namespace JalviRa.Apis.Services.Apps.MiniApps;

/// <summary>
/// Where a tool is offered, as <see cref="UdiMiniAppInfo.Platform"/> carries it; tools of <see cref="None"/> are not
/// shown.
/// </summary>
public static class MiniAppPlatform
{
    public const int None = 0;

    public const int Linux = 1;

    public const int Both = 2;
}
