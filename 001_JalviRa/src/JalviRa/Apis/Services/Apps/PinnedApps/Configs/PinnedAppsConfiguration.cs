/*
 * Stores pinned app ids as an array setting. An empty list is saved as a single placeholder id.
 * The getter strips that placeholder out again, so readers see an empty list.
 */
using JalviRa.Apis.Services.Foundation;

namespace JalviRa.Apis.Services.Apps.PinnedApps.Configs;

public class PinnedAppsConfiguration : ComplexConfiguration
{
    /// <summary>
    /// 请求获取默认置顶应用
    /// </summary>
    private const string DefaultPinnedAppId = "DefaultPinnedAppId";

    public IEnumerable<string> PinnedApps
    {
        get
        {
            var pinnedApps = GetArray();
            var currentPinnedApps = pinnedApps.ToList();
            currentPinnedApps.Remove(DefaultPinnedAppId);

            return currentPinnedApps;
        }
        set
        {
            var saveVal = !value.Any() ? new[] { DefaultPinnedAppId } : value;
            SetArray(saveVal);
        }
    }
}
