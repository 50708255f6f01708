/*
 * Reads settings from a configuration file under the user's local application data folder and
 * exposes them as typed properties: debug switches, course timing values and one saved photo URL.
 * Building the path also creates the three nested folders on first use. Each property asks the
 * configurator for a typed section (DebugConfiguration, TimePromptConfiguration or
 * RecoveryConfiguration) on every read, so nothing is cached in this class. The sections turn a
 * missing key into a fixed default, except MaxDuration and the two string values, which can be
 * null. LastUserPhotoUrl is the only value that can also be written.
 */
using System;
using System.IO;
using Sytazo.Configurations;
using Sytazo.Configurations.Core;
using JalviRa.Utils.IO;

namespace JalviRa.Apis.Services.EasiObservation;

/// <summary>
/// Holds one app key per environment as get-only static properties, set once when the type is
/// initialized.
/// </summary>
internal static class EasiObservationFridayKeys
{
    /// <summary>
    /// 生产环境appKey
    /// </summary>
    public static string FridayKey { get; } = "<friday-app-key>";
    
    /// <summary>
    /// 灰度环境appKey
    /// </summary>
    public static string FridayDebugKey { get; } = "<friday-debug-app-key>";
    
    /// <summary>
    /// 测试环境appKey
    /// </summary>
    public static string FridayTestKey { get; } = "<friday-test-app-key>";
}

public class EasiObservationConfigurator
{
    private readonly IAppConfigurator _appConfigurator;

    /// <summary>
    /// The path is built before the store is opened, so the folders that hold the file already
    /// exist when FromFile runs.
    /// </summary>
    public EasiObservationConfigurator()
    {
        string configFilePath = GetConfigFilePath();
        _appConfigurator =
            ConfigurationFactory.FromFile(configFilePath).CreateAppConfigurator();
    }

    /// <summary>
    /// Works from the innermost call outward: each EnsureDirectoryExisting wraps one Path.Combine,
    /// and its result feeds the next Combine. The three folders are therefore created top-down
    /// before the file name is appended, while the file itself is not created here.
    /// </summary>
    private static string GetConfigFilePath()
    {
        return Path.Combine(
            Folder.EnsureDirectoryExisting(Path.Combine(
                Folder.EnsureDirectoryExisting(Path.Combine(
                    Folder.EnsureDirectoryExisting(Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Brightlane")),
                    "EasiObservation")), "Data")),
            "Configs.coin");
    }
    
    /// <summary>
    /// 是否使用测试环境
    /// </summary>
    public bool IsUseTestEnvironment => _appConfigurator.Of<DebugConfiguration>().UseTestEnvironment;
    
    /// <summary>
    /// 是否使用调试设备，使用后将使用自定义testhost
    /// </summary>
    public bool IsUseCustomEdulyseDeviceTestHost => _appConfigurator.Of<DebugConfiguration>().IsUseCustomEdulyseDeviceTestHost;
    
    /// <summary>
    /// 调试设备host
    /// </summary>
    public string? CustomEdulyseDeviceTestHost => _appConfigurator.Of<DebugConfiguration>().CustomEdulyseDeviceTestHost;

    /// <summary>
    /// 是否开启Mock模拟
    /// </summary>
    public bool OpenAdaptedDeviceMock => _appConfigurator.Of<DebugConfiguration>().OpenAdaptedDeviceMock;

    /// <summary>
    /// 是否开启Ipc消息输出
    /// </summary>
    public bool IpcDebugLogEnabled => _appConfigurator.Of<DebugConfiguration>().IpcDebugLogEnabled;
    
    /// <summary>
    /// 课堂默认时长
    /// </summary>
    public int DefaultCourseDuration => _appConfigurator.Of<TimePromptConfiguration>().TriggerTime;
    
    /// <summary>
    /// Unlike the other timing values, this one has no default and is null when the MaxDuration key
    /// is absent.
    /// </summary>
    public int? CourseMaxDuration => _appConfigurator.Of<TimePromptConfiguration>().MaxDuration;
    
    /// <summary>
    /// 提示间隔时长
    /// </summary>
    public int CourseTipInterval => _appConfigurator.Of<TimePromptConfiguration>().DelayTime;

    /// <summary>
    /// Passes through HintTime, which is 60 when the key is not set.
    /// </summary>
    public int HintTime => _appConfigurator.Of<TimePromptConfiguration>().HintTime;

    /// <summary>
    /// Setting this stores the value under the LastUserPhotoUrl key through the recovery section,
    /// and later reads go back to that same key.
    /// </summary>
    public string LastUserPhotoUrl
    {
        get => _appConfigurator.Of<RecoveryConfiguration>().LastUserPhotoUrl;
        set => _appConfigurator.Of<RecoveryConfiguration>().LastUserPhotoUrl = value;
    }
}

/// <summary>
/// Looks up an integer key by name on every access and applies a default when the key is absent:
/// DelayTime 10, HintTime 60, TriggerTime 45, and no default for MaxDuration. For example, a file
/// holding only TriggerTime=30 gives a DefaultCourseDuration of 30 and a CourseTipInterval of 10.
/// </summary>
public class TimePromptConfiguration : Sytazo.Configurations.Configuration
{
    /// <summary>
    /// 最大时长
    /// </summary>
    public int? MaxDuration => GetInt32("MaxDuration");

    /// <summary>
    /// 提示间隔时间
    /// </summary>
    public int DelayTime => GetInt32("DelayTime") ?? 10;

    public int HintTime => GetInt32("HintTime") ?? 60;

    /// <summary>
    /// 呈现常驻窗口的触发时间
    /// </summary>
    public int TriggerTime => GetInt32("TriggerTime") ?? 45;
}

/// <summary>
/// Every boolean switch falls back to false when its key is missing, so an empty file leaves all of
/// them off.
/// </summary>
public class DebugConfiguration : Sytazo.Configurations.Configuration
{
    public bool OpenAdaptedDeviceMock => GetBoolean("OpenAdaptedDeviceMock") ?? false;
    
    public bool IpcDebugLogEnabled => GetBoolean("IpcDebugLogEnabled") ?? false;
    
    public bool UseTestEnvironment => GetBoolean("UseTestEnvironment") ?? false;
    
    public bool IsUseCustomEdulyseDeviceTestHost => GetBoolean("IsUseCustomEdulyseDeviceTestHost") ?? false;
    
    /// <summary>
    /// This value has no fallback and is null when the key is missing; the ! only silences the
    /// compiler's nullable warning.
    /// </summary>
    public string? CustomEdulyseDeviceTestHost => GetString("CustomEdulyseDeviceTestHost")!;
    
    public bool ShowDetailedLog => GetBoolean("ShowDetailedLog") ?? false;

    /// <summary>
    /// The MQTT broker JalviRa registers with, as address:port (MqttClient); the board's own if not set.
    /// </summary>
    public string MqttBrokerEndPoint => GetString("MqttBrokerEndPoint") ?? "192.168.153.253:1883";
}

/// <summary>
/// This is the one section that is written as well as read; SetValue takes the value first and the
/// key name second.
/// </summary>
public class RecoveryConfiguration : Sytazo.Configurations.Configuration
{
    public string? LastUserPhotoUrl
    {
        get => GetString("LastUserPhotoUrl")!;
        set => SetValue(value, "LastUserPhotoUrl");
    }

}
