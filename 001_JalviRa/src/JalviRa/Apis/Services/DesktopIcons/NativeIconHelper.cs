/*
 * Exposes one shared instance of each icon helper to all callers.
 */
using System.Runtime.Versioning;

namespace JalviRa.Apis.Services.DesktopIcons;

public class NativeIconHelper
{
    public static DesktopWindowIconHelper DesktopWindow { get; } = new();

    public static ExecutableIconHelper Executable { get; } = new();
}
