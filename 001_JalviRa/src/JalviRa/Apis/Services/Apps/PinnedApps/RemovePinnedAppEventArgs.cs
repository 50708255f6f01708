/*
 * Event payload naming the id of an unpinned app.
 */
namespace JalviRa.Apis.Services.Apps.PinnedApps;

public class RemovePinnedAppEventArgs(string id) : EventArgs
{
    public string Id { get; } = id;
}
