/*
 * Windows implementation of IPlatformFeatures that OS.Current holds on Windows, reporting OS
 * details taken from Environment.OSVersion.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using System.Text.Json;
using Sytazo.X11;
using DotNetCampus.Logging;
using JalviRa.Native.Models;
using Tmds.DBus.Protocol;

namespace JalviRa.Native.Windows;

[SupportedOSPlatform("windows")]
public class WindowsBackend : IPlatformFeatures
{
    /// <summary>
    /// Built on first read and cached in _info, so later reads return the same object.
    /// </summary>
    public OperatingSystemExtraInfo ExtraOSInfo => _info ??= new OperatingSystemExtraInfo(Environment.OSVersion.Platform)
    {
        Id = "windows",
        FullName = Environment.OSVersion.VersionString,
        Version = Environment.OSVersion.Version,
    };

    private OperatingSystemExtraInfo? _info;
}
