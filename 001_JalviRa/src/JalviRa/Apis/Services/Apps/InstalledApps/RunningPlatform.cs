/*
 * Lists the platforms an installed app runs on; AndroidAndPc means both.
 */
namespace JalviRa.Apis.Services.Apps.InstalledApps;

public enum RunningPlatform
{
    Android,
    Pc,
    AndroidAndPc
}
