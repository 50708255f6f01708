/*
 * Declares a Linux-only configuration directory path and two fixed, ordered lists of mini app ids,
 * a default set and a further set, each exposed as an immutable array.
 */
using System.Collections.Immutable;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace JalviRa.Apis.Services.Apps.MiniApps;

public static class MiniAppsConstValues
{
    /// <summary>
    /// The platform attribute makes the platform analyzer flag uses of this path that are not
    /// guarded for Linux.
    /// </summary>
    [SupportedOSPlatform("linux")]
    public const string MiniAppConfigDirectory = "/etc/JalviRa/MiniApps";
    /// <summary>
    /// The collection-expression array is wrapped without copying, and nothing else holds it, so
    /// the list cannot change. Ids that MiniAppsHelper's tables do not name, such as upload, fall
    /// back to the Web run type, the Linux platform and priority 100.
    /// </summary>
    public static readonly ImmutableArray<string> DefaultMiniAppIds =
        ImmutableCollectionsMarshal.AsImmutableArray<string>([
        "com.sytazo.velsatec.desktop_annotation",
        "com.sytazo.velsatec.desktop_timer",
        "com.sytazo.velsatec.desktop_screenshot",
        "com.sytazo.velsatec.desktop_magnifier",
        "com.sytazo.velsatec.record",
        "com.sytazo.velsatec.frost_screen",
        "com.sytazo.velsatec.upload",
        "com.sytazo.velsatec.desktop_luckyrandom",
        "com.sytazo.velsatec.desktop_rollcall",
        "com.sytazo.velsatec.read_aloud",
        ]);

    public static readonly ImmutableArray<string> MoreMiniAppIds = ImmutableCollectionsMarshal.AsImmutableArray<string>([
        "com.sytazo.velsatec.keyboard",
        "com.sytazo.velsatec.program_maximize",
        "com.sytazo.velsatec.program_minimize",
        "com.sytazo.velsatec.program_exit",
        "com.sytazo.velsatec.folder",
        "com.sytazo.velsatec.task_manager",
        "com.sytazo.velsatec.run_cmd",
    ]);
}
