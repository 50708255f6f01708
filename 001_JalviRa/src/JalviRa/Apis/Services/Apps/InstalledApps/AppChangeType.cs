namespace JalviRa.Apis.Services.Apps.InstalledApps;

/// <summary>
/// What happened to an app, as <see cref="AppChangedInfo.ChangeType"/> carries it.
/// </summary>
public static class AppChangeType
{
    public const int Install = 0;

    public const int Uninstall = 1;

    public const int Pinned = 2;

    public const int Unpinned = 3;
}
