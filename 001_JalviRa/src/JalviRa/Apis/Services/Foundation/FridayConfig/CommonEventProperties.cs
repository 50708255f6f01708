/*
 * Collects app and machine facts into a record whose ToDictionary turns them into the keys sent
 * with each event. The constructor sets two fixed literals and the culture name, and fills the
 * rest from private static probes. The MAC, CPU and OS name probes cache their answer in a static
 * field, so later instances reuse the first result; the release probe caches only a non-null
 * answer, and the model and disk probes run again for every instance. Probes read /proc,
 * /etc/os-release and /sys on Linux, and WMI or the registry on Windows. Channel and IsIwb are
 * never set by the constructor.
 */
using System.Globalization;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using DotNetCampus.Logging;
using JalviRa.Utils;
using JalviRa.Native.Windows.NativeHelpers.Registry;
using Microsoft.Win32;

namespace JalviRa.Apis.Services.Foundation.FridayConfig;

/// <summary>
/// 通用属性
/// </summary>
public record CommonEventProperties
{
    /// <summary>
    /// 软件版本
    /// </summary>
    public string? AppVersion { get; init; }

    /// <summary>
    /// 软件名称，一般是 jalvira
    /// </summary>
    public string? AppName { get; init; }

    /// <summary>
    /// 渠道
    /// </summary>
    public string? Channel { get; init; }

    /// <summary>
    /// 设备序列号，一般为 MAC 地址的 md5 值
    /// <para>如果读取不到 MAC 地址，则此值为一个固定的默认值。</para>
    /// </summary>
    public string? DeviceMacId { get; init; }

    /// <summary>
    /// IWB 固件版本
    /// </summary>
    public string? IsIwb { get; init; }

    /// <summary>
    /// PC 的 Cpu
    /// </summary>
    public string? PcMessageCpu { get; init; }

    /// <summary>
    /// PC 的系统
    /// </summary>
    public string? PcMessageOs { get; init; }

    /// <summary>
    /// PC 的系统版本
    /// </summary>
    public string? PcMessageOsReleaseId { get; init; }

    /// <summary>
    /// Pc 型号
    /// </summary>
    public string? PcMessageModel { get; init; }

    /// <summary>
    /// 操作系统语言
    /// </summary>
    public string? OsLanguage { get; init; }

    /// <summary>
    /// PC硬盘空间
    /// </summary>
    public string? PcDiskSpace { get; init; }

    public CommonEventProperties()
    {
        // Fixed literals; because the properties are init-only, an object initializer can still
        // replace them after the constructor runs.
        AppVersion = "6.0.0.2270";
        AppName = "jalvira";
        DeviceMacId = GetMacMd5();
        PcMessageCpu = GetPcMessageCpuName();
        PcMessageOs = GetPcMessageOsName();
        PcMessageOsReleaseId = GetPcMessageOsReleaseId();
        PcMessageModel = GetPcMessageModel();
        // A culture name such as zh-CN, read once at construction, so later culture changes are
        // not reflected.
        OsLanguage = CultureInfo.CurrentCulture.Name;
        PcDiskSpace = GetPcDiskSpace();
    }

    /// <summary>
    /// Null properties are skipped rather than stored as null, so a missing value leaves its key
    /// out entirely. Add throws on a duplicate key, so every key literal here must stay unique.
    /// </summary>
    internal IReadOnlyDictionary<string, object?> ToDictionary()
    {
        var commonProperties = new Dictionary<string, object?>();
        AppVersion.DoIfNotNull(value => commonProperties.Add("app_version", value));
        AppName.DoIfNotNull(value => commonProperties.Add("app_name", value));
        Channel.DoIfNotNull(value => commonProperties.Add("channel_name", value));
        DeviceMacId.DoIfNotNull(value => commonProperties.Add("device_mac_id", value));
        IsIwb.DoIfNotNull(value => commonProperties.Add("IsIWB", value));
        PcMessageCpu.DoIfNotNull(value =>
        {
            commonProperties.Add("pc_message_cpu", value);
            commonProperties.Add("device_cpu", value);
        }); // 防止误拼写，两个都投放
        PcMessageOs.DoIfNotNull(value =>
        {
            commonProperties.Add("pc_message_os", value);
            commonProperties.Add("os_name", value);
        }); // 防止误拼写，两个都投放
        PcMessageOsReleaseId.DoIfNotNull(value => commonProperties.Add("pc_message_os_release_id", value));
        PcMessageModel.DoIfNotNull(value => commonProperties.Add("pc_message_model", value));
        OsLanguage.DoIfNotNull(value => commonProperties.Add("os_language", value));
        PcDiskSpace.DoIfNotNull(value => commonProperties.Add("PC_DISKSPACE", value));
        return commonProperties;
    }

    private const string DefaultDeviceCodeMd5 = "9913fb755fc298e2c911c81b78ca9fc7";

    private static string? _deviceCodeMd5;

    private static string GetMacMd5()
    {
        try
        {
            // 使用 mac 地址部分的 md5，便于字符串传输
            if (_deviceCodeMd5 == null)
            {
                // The ASCII bytes of the address string are hashed with MD5, and each of the 16
                // hash bytes is written as two lowercase hex digits, giving 32 characters. A null
                // address stores the default constant instead.
                var macAddress = MacAddressHelper.GetMacAddress();
                _deviceCodeMd5 = macAddress == null
                    ? DefaultDeviceCodeMd5
                    : string.Concat(MD5.HashData(System.Text.Encoding.ASCII.GetBytes(macAddress))
                        .Select(x => $"{x:x2}"));
            }
        }
        catch (Exception e)
        {
            Log.Warn("CommonEventProperties GetMacMd5 出错", e);
        }

        // If hashing threw, the cache is still null here, so the default is stored and returned,
        // and the probe is not tried again.
        return _deviceCodeMd5 ?? (_deviceCodeMd5 = DefaultDeviceCodeMd5);
    }

    private static string? _cpuName;

    private static string GetPcMessageCpuName()
    {
        try
        {
            if (_cpuName == null)
            {
                // Linux: takes the first /proc/cpuinfo line that starts with "model name" and
                // keeps the trimmed text after its first colon, so "model name : Foo CPU" yields
                // "Foo CPU". A missing line or a missing colon gives an empty string, which is
                // cached.
                if (OperatingSystem.IsLinux())
                {
                    // 适用于中标麒麟，除USTC外的其他平台、海光CPU未兼容
                    _cpuName = File.ReadAllLines("/proc/cpuinfo")
                        .FirstOrDefault(x => x.StartsWith("model name"))
                        .ConvertIfNotNull(x =>
                        {
                            var index = x.IndexOf(':');
                            return index >= 0 ? x[(index + 1)..].Trim() : null;
                        }) ?? "";
                }

                if (OperatingSystem.IsWindows())
                {
                    // Windows: queries WMI Win32_Processor and keeps the Name of the first object
                    // whose property read does not throw; an object that throws is skipped. If
                    // every object throws, or there are none, the cache stays null and the return
                    // line stores an empty string.
                    foreach (ManagementObject mbo in
                             new ManagementObjectSearcher("SELECT * FROM Win32_Processor").Get())
                    {
                        try
                        {
                            _cpuName = mbo.GetPropertyValue("Name")?.ToString();
                            break;
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            Log.Warn("CommonEventProperties GetPcMessageCpuName 出错", e);
        }

        return _cpuName ?? (_cpuName = "");
    }

    private static string? _osName;

    private static string GetPcMessageOsName()
    {
        try
        {
            if (_osName == null)
            {
                if (OperatingSystem.IsLinux())
                {
                    // A line counts only if the trimmed text before its first '=' is exactly
                    // PRETTY_NAME, so longer keys that merely contain it are ignored. The value is
                    // trimmed of whitespace and then of double quotes: PRETTY_NAME="Example OS
                    // 1.0" yields Example OS 1.0. The loop does not stop at a match, so a later
                    // matching line overwrites an earlier one.
                    foreach (var line in File.ReadAllLines("/etc/os-release"))
                    {
                        if (!line.Contains("PRETTY_NAME")) continue;
                        var span = line.AsSpan();
                        var index = span.IndexOf('=');
                        if (index != -1 && span.Length > index + 1)
                        {
                            var key = "PRETTY_NAME".AsSpan();
                            if (MemoryExtensions.Trim(span[..index]).SequenceEqual(key))
                            {
                                _osName = MemoryExtensions.Trim(MemoryExtensions.Trim(span[(index + 1)..]), '"')
                                    .ToString();
                            }
                        }
                    }
                }

                if (OperatingSystem.IsWindows())
                {
                    // Nothing is probed on Windows. Leaving the cache null makes the return line
                    // fall back to Environment.OSVersion.VersionString, as it also does when no
                    // PRETTY_NAME line exists.
                    _osName = null;
                }
            }
        }
        catch (Exception e)
        {
            Log.Warn("CommonEventProperties GetPcMessageOsName 出错", e);
        }

        return _osName ?? (_osName = Environment.OSVersion.VersionString);
    }

    private static string? _osReleaseId;

    /// <summary>
    /// 获取操作系统的发行版本
    /// <para>Windows系统取值为DisplayVersion和ReleaseId，Linux系统取值为KYLIN_RELEASE_ID和VERSION_ID。</para>
    /// <para>不同的字段对应不同操作系统的DisplayVersion和ReleaseId。并非所有操作系统都依赖ReleaseId，代码中默认读取的是优先的字段。</para>
    /// </summary>
    /// <returns></returns>
    private static string GetPcMessageOsReleaseId()
    {
        try
        {
            if (_osReleaseId == null)
            {
                if (OperatingSystem.IsLinux())
                {
                    // KYLIN_RELEASE_ID is preferred. An exact match on that key takes its unquoted
                    // value and stops the loop, while VERSION_ID matches are only remembered. So
                    // KYLIN_RELEASE_ID wins whatever the line order.
                    var osRelease = File.ReadAllLines("/etc/os-release");

                    string? kylinReleaseId = null;
                    string? versionId = null;

                    foreach (var line in osRelease)
                    {
                        var span = line.AsSpan();
                        var index = span.IndexOf('=');
                        if (index != -1 && span.Length > index + 1)
                        {
                            if (line.Contains("KYLIN_RELEASE_ID"))
                            {
                                var key = "KYLIN_RELEASE_ID".AsSpan();
                                // A line that merely contains KYLIN_RELEASE_ID under a different
                                // key is skipped entirely, including the VERSION_ID check below.
                                if (!MemoryExtensions.Trim(span[..index]).SequenceEqual(key))
                                {
                                    continue;
                                }

                                kylinReleaseId = MemoryExtensions.Trim(MemoryExtensions.Trim(span[(index + 1)..]),
                                        '"')
                                    .ToString();
                                break;
                            }

                            if (line.Contains("VERSION_ID"))
                            {
                                var key = "VERSION_ID".AsSpan();
                                if (MemoryExtensions.Trim(span[..index]).SequenceEqual(key))
                                {
                                    versionId = MemoryExtensions.Trim(MemoryExtensions.Trim(span[(index + 1)..]), '"')
                                        .ToString();
                                }
                            }
                        }
                    }

                    // This is null when neither key is present. The return line turns null into an
                    // empty string without caching it, so the next call reads the file again.
                    _osReleaseId = kylinReleaseId ?? versionId;
                }

                if (OperatingSystem.IsWindows())
                {
                    // A null result for DisplayVersion triggers the second registry read.
                    _osReleaseId = RegistryScripts.Read(RegistryHive.LocalMachine,
                            @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "DisplayVersion")
                                   // 兼容一下旧版Windows中ReleaseId的读取方式
                                   ?? RegistryScripts.Read(RegistryHive.LocalMachine,
                                       @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ReleaseId");
                }
            }
        }
        catch (Exception e)
        {
            Log.Warn("CommonEventProperties GetPcMessageOsReleaseId 出错", e);
        }

        return _osReleaseId ?? string.Empty;
    }

    private static string GetPcMessageModel()
    {
        try
        {
            // Not cached: the board name file is read on every call, and its first non-blank line
            // is returned, or an empty string. Windows and other platforms always get an empty
            // string.
            if (OperatingSystem.IsLinux())
            {
                return File.ReadLines("/sys/devices/virtual/dmi/id/board_name")
                    .FirstOrDefault(x => !string.IsNullOrWhiteSpace(x)) ?? "";
            }

            if (OperatingSystem.IsWindows())
            {
                return "";
            }
        }
        catch (Exception e)
        {
            Log.Warn("CommonEventProperties GetPcMessageModel 出错", e);
        }

        return "";
    }

    /// <summary>
    /// Adds up TotalSize over fixed drives that report ready, skipping every other drive. There is
    /// no try/catch here, so an exception propagates out of the constructor.
    /// </summary>
    private static string GetPcDiskSpace()
    {
        var drives = DriveInfo.GetDrives();
        var totalSpace = 0L;

        foreach (var drive in drives)
        {
            if (drive.IsReady && drive.DriveType == DriveType.Fixed)
            {
                totalSpace += drive.TotalSize;
            }
        }

        // Integer division truncates: 500,107,862,016 bytes / 1024³ ≈ 465.76, which gives "465GB".
        // With no ready fixed drive the result is "0GB".
        return $"{totalSpace / 1024 / 1024 / 1024}GB"; // 返回 GB 单位的磁盘空间
    }
}
