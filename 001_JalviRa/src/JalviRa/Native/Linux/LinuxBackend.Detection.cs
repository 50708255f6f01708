/*
 * Builds the Linux OperatingSystemExtraInfo by reading /etc/os-release as key=value pairs and
 * choosing a parser by its ID entry. The result is parsed on the first read of ExtraOSInfo and
 * cached in the _info field for later reads. A "uos" ID also reads the [Version] section of
 * /etc/os-version to fill a four-part Version and a zh_CN product name, while any other ID uses
 * only the os-release names. A missing os-release file or ID entry throws
 * PlatformNotSupportedException.
 */
using System.Collections.Immutable;
using System.Globalization;
using System.Runtime.Versioning;
using JalviRa.Framework.IO;
using JalviRa.Native.Models;
using JalviRa.Utils.IO;

namespace JalviRa.Native.Linux;

[SupportedOSPlatform("linux")]
public partial class LinuxBackend
{
    /// <summary>
    /// A thrown exception leaves _info null, so a failed parse is tried again on the next read.
    /// </summary>
    public OperatingSystemExtraInfo ExtraOSInfo => _info ?? (_info = ParseSystemInfo()).Value;

    private OperatingSystemExtraInfo ParseSystemInfo()
    {
        var osReleaseFile = new FilePath("/etc/os-release");
        if (!osReleaseFile.Exists)
        {
            throw new PlatformNotSupportedException("Unknown Linux distribution");
        }

        var parser = new ConfParser();
        var conf = parser.ParseSection(osReleaseFile, section: null);
        var distribution = conf.GetValueOrDefault("ID");
        return distribution switch
        {
            "uos" => ParseUosSystemInfo(distribution, conf),
            null => throw new PlatformNotSupportedException("Unknown Linux distribution"),
            { } id => ParseGenericSystemInfo(id, conf),
        };
    }

    private OperatingSystemExtraInfo ParseGenericSystemInfo(string id, ImmutableDictionary<string, string> conf)
    {
        // GetValueOrDefault yields null for a missing key while the indexer throws
        // KeyNotFoundException, so an os-release file with neither PRETTY_NAME nor NAME fails
        // here.
        var fullName = conf.GetValueOrDefault("PRETTY_NAME") ?? conf["NAME"];
        var localizedProductName = conf.GetValueOrDefault("VERSION") ?? conf.GetValueOrDefault("VERSION_US") ?? fullName;
        return new OperatingSystemExtraInfo(Environment.OSVersion.Platform)
        {
            Id = id,
            FullName = fullName,
            LocalizedProductName = localizedProductName,
        };
    }

    private OperatingSystemExtraInfo ParseUosSystemInfo(string id, ImmutableDictionary<string, string> osReleaseConf)
    {
        var versionFile = new FilePath("/etc/os-version");
        if (!versionFile.Exists)
        {
            return ParseGenericSystemInfo(id, osReleaseConf);
        }

        var parser = new ConfParser();
        var versionConf = parser.ParseSection(versionFile, section: "Version");
        int MajorVersion = int.TryParse(versionConf["MajorVersion"], NumberStyles.Integer,
            CultureInfo.InvariantCulture, out int va)
            ? va
            : 0;
        int minorVersion = int.TryParse(versionConf["MinorVersion"], NumberStyles.Integer,
            CultureInfo.InvariantCulture, out int vi)
            ? vi
            : 0;
        // An OsBuild such as 11018.101 supplies build 11018 and revision 101; if it does not
        // parse, the major and minor values are used instead, so 20 and 1050 give the version
        // 20.1050.20.1050.
        var version = Version.TryParse(versionConf["OsBuild"], out var vReal) ? vReal : new Version(va, vi);
        int build = version.Major;
        int revision = version.Minor;
        return new OperatingSystemExtraInfo(Environment.OSVersion.Platform)
        {
            Id = id,
            FullName = versionConf["SystemName"],
            LocalizedProductName = versionConf.GetValueOrDefault("SystemName[zh_CN]") ?? versionConf["SystemName"],
            Version = new Version(MajorVersion, minorVersion, build, revision),
        };
    }
}
