/*
 * Declares LinuxBackend's cache field for the lazily parsed operating system details.
 */
using System.Runtime.Versioning;
using JalviRa.Native.Models;

namespace JalviRa.Native.Linux;

[SupportedOSPlatform("linux")]
public partial class LinuxBackend : IPlatformFeatures
{
    private OperatingSystemExtraInfo? _info;
}
