/*
 * Relative paths, each starting with a slash, for the OTA check, download, install and progress
 * requests.
 */
namespace Sytazo.AutoUpdater.Udi;

internal static class UdiUrls
{
    internal const string CanUpdate = "/v1/ota/canupdate";
    
    internal const string Download = "/v1/ota/download";

    internal const string Install = "/v1/ota/install";

    internal const string Progress = "/v1/ota/progress";
}
