// Replacement of Sytazo.ComponentModel: whether the program runs as a debug build.
using System.Diagnostics;
using System.Reflection;

namespace Sytazo.ComponentModel;

public static class DebuggingProperties
{
    /// <summary>
    /// True when the entry assembly was built without JIT optimization (a Debug build).
    /// </summary>
    public static bool IsDebug { get; } =
        Assembly.GetEntryAssembly()?.GetCustomAttribute<DebuggableAttribute>()?.IsJITOptimizerDisabled ?? false;
}
