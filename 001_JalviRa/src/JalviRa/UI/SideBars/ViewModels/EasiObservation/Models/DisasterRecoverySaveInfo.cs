/*
 * Data saved so the side bar can restore its state after a restart. It holds the user's id and
 * token plus the running class's id, maximum duration and start time. Either part may be null, so
 * readers must check UserInfo and ClassInfo separately.
 */
using Newtonsoft.Json;

namespace JalviRa.UI.SideBars.ViewModels.EasiObservation.Models;

/// <summary>
/// 侧边栏重启灾难恢复时的数据
/// </summary>
public class DisasterRecoverySaveInfo
{
    /// <summary>
    /// The token inside is written under the key "UserToken", capitalized unlike the other keys
    /// here.
    /// </summary>
    [JsonProperty("userInfo")]
    public DisasterRecoveryUserSaveInfo? UserInfo { get; set; }

    [JsonProperty("classInfo")]
    public DisasterRecoveryClassSaveInfo? ClassInfo { get; set; }
}

/// <summary>
/// 用户信息需要恢复的数据
/// </summary>
public class DisasterRecoveryUserSaveInfo
{
    /// <summary>
    /// 用户ID
    /// </summary>
    [JsonProperty("userId")]
    public string? UserId { get; set; }

    /// <summary>
    /// 用户Token
    /// </summary>
    [JsonProperty("UserToken")]
    public string? UserToken { get; set; }
}

/// <summary>
/// 课程信息需要恢复的数据
/// </summary>
public class DisasterRecoveryClassSaveInfo
{
    /// <summary>
    /// 课程ID
    /// </summary>
    [JsonProperty("classId")]
    public string? ClassId { get; set; }

    /// <summary>
    /// Same JSON key and type as ClassStartInfo.MaxDuration, so the value can be copied across
    /// directly.
    /// </summary>
    [JsonProperty("maxDuration")]
    public int MaxDuration { get; set; }

    /// <summary>
    /// Same key and type as ClassStartInfo.StartUtcTime.
    /// </summary>
    [JsonProperty("startUtcTime")]
    public long StartUtcTime { get; set; }
}
