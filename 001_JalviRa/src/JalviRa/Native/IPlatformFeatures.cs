/*
 * Exposes extra operating system details through one read-only property for platform-specific
 * code.
 */
#nullable enable
using System.Diagnostics.CodeAnalysis;
using JalviRa.Native.Models;

namespace JalviRa.Native;

/// <summary>
/// 表示平台相关的特性。
/// </summary>
public interface IPlatformFeatures
{
    OperatingSystemExtraInfo ExtraOSInfo { get; }
}
