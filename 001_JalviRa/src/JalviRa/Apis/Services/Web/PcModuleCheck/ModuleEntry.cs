using System.Runtime.Serialization;

namespace JalviRa.Apis.Services.Web.PcModuleCheck;

/// <summary>
/// 模块实体集
/// </summary>
[DataContract]
public class ModuleEntryCollection
{
    /// <summary>
    /// EasiScreen 入口
    /// </summary>
    [DataMember(Name = "easiScreenPerceptionEntrance")]
    public ModuleEntryBase EasiScreenPerceptionEntrance { get; set; }
    /// <summary>
    /// EasiScreen 设备入口
    /// </summary>
    [DataMember(Name = "easiScreenPerceptionDeviceEntrance")]
    public ModuleEntryBase EasiScreenPerceptionDeviceEntrance { get; set; }
}

/// <summary>
/// 模块实体基类
/// </summary>
[DataContract]
public class ModuleEntryBase
{
    /// <summary>
    /// 名称
    /// </summary>
    [DataMember(Name = "name")]
    public string Name { get; set; }

    /// <summary>
    /// 是否启用
    /// </summary>
    [DataMember(Name = "enable")]
    public bool IsEnabled { get; set; }
}
