using System.Text.Json.Serialization;
using JalviRa.Apis.Services.希沃管家;
using JalviRa.Framework.Core;
using JalviRa.Native.Windows.NativeHelpers.Registry;
using Microsoft.Win32;
using DotNetCampus.Logging;

namespace JalviRa.Apis.Services.DeviceInformation;

/// <summary>
/// Immutable payload deserialized from the service reply; every property is required, so a reply
/// missing any of these keys fails deserialization.
/// </summary>
public readonly record struct SchoolInfo
{
    /// <summary>
    /// 学校名称。
    /// </summary>
    [JsonPropertyName("schoolName")]
    public required string SchoolName { get; init; }

    /// <summary>
    /// 学校代码。
    /// </summary>
    [JsonPropertyName("schoolCode")]
    public required string SchoolCode { get; init; }

    /// <summary>
    /// 教学楼名称。
    /// </summary>
    [JsonPropertyName("buildingName")]
    public required string BuildingName { get; init; }

    /// <summary>
    /// 教学楼 UID。
    /// </summary>
    [JsonPropertyName("buildingUid")]
    public required string BuildingUid { get; init; }

    /// <summary>
    /// 年级编号。
    /// </summary>
    [JsonPropertyName("gradeCode")]
    public required string GradeCode { get; init; }

    /// <summary>
    /// 班级编号。
    /// </summary>
    [JsonPropertyName("classCode")]
    public required string ClassCode { get; init; }

    /// <summary>
    /// 教室名称。
    /// </summary>
    [JsonPropertyName("roomName")]
    public required string RoomName { get; init; }

    /// <summary>
    /// 教室 UID。
    /// </summary>
    [JsonPropertyName("roomUid")]
    public required string RoomUid { get; init; }
}

public class SchoolInfoManager
{
    /// <summary>
    /// Refreshed on each GetSchoolInfoAsync call that gets past the custom-title check; in
    /// custom-title mode it keeps whatever it held before, false if never set.
    /// </summary>
    public bool IsInstalled { get; private set; }

    /// <summary>
    /// Endpoint path fixed once per process by the OS check in the constructor.
    /// </summary>
    private readonly string _urlPath;

    public async Task<ValueResult<SchoolInfo?>> GetSchoolInfoAsync()
    {
        // This branch returns a successful result with no value, not a failure, and skips all port
        // and service lookups.
        if (ClientEdition.Current.FeatureSwitches.UseCustomTitle)
        {
            // 在自定义标题模式下，直接返回，不检测安装状态
            return default(SchoolInfo?);
        }

        var httpsPort = ReadHttpsPort();

        I希沃管家HttpClient client;
        // A null scheme is the default tuple that the readers return when no usable protocol or
        // port was found.
        if (httpsPort.Scheme is not null)
        {
            client = CreateHttpClient($"{httpsPort.Scheme}://127.0.0.1:{httpsPort.Port}");
        }
        else
        {
            client = new 希沃管家NotInstalledFakeHttpClient();
        }

        // This is true only when a real client was built for a discovered port, not when the
        // not-installed placeholder was used.
        IsInstalled = client is not 希沃管家NotInstalledFakeHttpClient;
        if (IsInstalled is false)
        {
            Log.Warn("[VelsatecServiceAssistant] 希沃管家未安装或无法访问，无法获取学校信息。");
            return ValueResult<SchoolInfo?>.Fail(new BusinessException("请先安装希沃管家"));
        }

        try
        {
            Log.Debug($"[VelsatecServiceAssistant] GetSchoolInfoAsync:");
            var res = await client.GetAsync(_urlPath);
            // A JSON error here lands in the catch below, like a network error, and becomes a
            // failed result.
            var value = System.Text.Json.JsonSerializer.Deserialize(res, SchoolInfoResponseContext.Default.希沃管家ResponseSchoolInfo);
            Log.Debug($"[VelsatecServiceAssistant] {value.Data}");

            return value.Data;
        }
        catch (Exception e)
        {
            Log.Error($"[VelsatecServiceAssistant] GetSchoolInfoAsync failed.", e);
            return ValueResult<SchoolInfo?>.Fail(e);
        }
    }

    /// <summary>
    /// Windows gets the V1 client and Linux the V2 client; these match the two endpoint paths set
    /// in the constructor.
    /// </summary>
    private I希沃管家HttpClient CreateHttpClient(string baseUrl)
    {
        if (OperatingSystem.IsWindows())
        {
            return new 希沃管家HttpClientV1(baseUrl);
        }

        if (OperatingSystem.IsLinux())
        {
            return new 希沃管家HttpClientV2(baseUrl);
        }

        throw new PlatformNotSupportedException();
    }

    /// <summary>
    /// Returns (null, 0) when nothing usable is found, so callers test Scheme rather than Port.
    /// </summary>
    public (string? Scheme, int Port) ReadHttpsPort()
    {
        if (OperatingSystem.IsWindows())
        {
            return ReadHttpsPortOnWindows();
        }

        if (OperatingSystem.IsLinux())
        {
            return ReadHttpsPortOnLinux();
        }

        throw new PlatformNotSupportedException();
    }

    [System.Runtime.Versioning.SupportedOSPlatform("linux")]
    private (string? Scheme, int Port) ReadHttpsPortOnLinux()
    {
        // A missing file yields the default tuple; a malformed file throws instead.
        if (File.Exists("/var/tmp/zeus_rpc/OpenServiceHttp"))
        {
            return ReadHttpsPortFromOpenServiceHttp("/var/tmp/zeus_rpc/OpenServiceHttp");
        }

        return default;
    }

    [System.Runtime.Versioning.SupportedOSPlatform("linux")]
    private static (string? Scheme, int Port) ReadHttpsPortFromOpenServiceHttp(string path)
    {
        var content = File.ReadAllText(path);
        var data = System.Text.Json.JsonSerializer.Deserialize(content, OpenServiceHttpContext.Default.OpenServiceHttp);
        // The protocol is lower-cased before the check, so "HTTPS" with port 8443 gives ("https",
        // 8443), while port 0 or a protocol such as "ws" gives the default tuple.
        var scheme = data.Protocol.ToLowerInvariant();
        var port = data.Port;
        if ((scheme is "https" or "http") && port > 0)
        {
            return (scheme, data.Port);
        }

        return default;
    }

    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    private (string? Scheme, int Port) ReadHttpsPortOnWindows()
    {
        const string remoteServerKey = @"SOFTWARE\Zeus\Rpc\VelsatecProxyHttp";
        // The ?. makes a missing protocol value null, which fails the pattern below. Any string
        // that int.TryParse accepts passes as the port, with no range check.
        var scheme = RegistryScripts.Read32(RegistryHive.LocalMachine, remoteServerKey, "protocol")?.ToLowerInvariant();
        var portStr = RegistryScripts.Read32(RegistryHive.LocalMachine, remoteServerKey, "port");
        if ((scheme is "https" or "http") && int.TryParse(portStr, out int port))
        {
            return (scheme, port);
        }

        return default;
    }

    /// <summary>
    /// The constructor throws on any OS other than Windows or Linux, so instances exist only where
    /// the port readers and client factory have a branch.
    /// </summary>
    public SchoolInfoManager()
    {
        if (OperatingSystem.IsWindows())
        {
            _urlPath = "/api/v1/bind/info";
        }
        else if (OperatingSystem.IsLinux())
        {
            _urlPath = "/bind/v2/binding/binding_info";
        }
        else
        {
            throw new PlatformNotSupportedException();
        }
    }
}

/// <summary>
/// Linux 平台专用类型，用于反序列化
/// <code>cat /var/tmp/zeus_rpc/OpenServiceHttp</code>
/// 的结果。
/// </summary>
[System.Runtime.Versioning.SupportedOSPlatform("linux")]
internal readonly record struct OpenServiceHttp
{
    /// <summary>
    /// The shown code reads only Port and Protocol, but all four keys must be present for
    /// deserialization to succeed.
    /// </summary>
    [JsonPropertyName("exe")]
    public required string Executable { get; init; }

    [JsonPropertyName("pid")]
    public required int Pid { get; init; }

    [JsonPropertyName("port")]
    public required int Port { get; init; }

    [JsonPropertyName("protocol")]
    public required string Protocol { get; init; }
}
