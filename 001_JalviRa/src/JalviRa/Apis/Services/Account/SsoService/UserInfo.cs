using System.Text.Json.Serialization;

namespace JalviRa.Apis.Services.Account.SsoService;

/// <summary>
/// 用户基本信息
/// </summary>
public class UserInfo
{
    /// <summary>
    /// 用户 ID
    /// </summary>
    [JsonPropertyName("uid")]
    public string Uid { get; init; }

    /// <summary>
    /// Session 信任状
    /// </summary>
    [JsonPropertyName("token")]
    public string Token { get; init; }

    /// <summary>
    /// 用户头像
    /// </summary>
    [JsonPropertyName("photourl")]
    public string PhotoUrl { get; init; }

    /// <summary>
    /// 组织头像
    /// </summary>
    [JsonPropertyName("logourl")]
    public string? LogoUrl { get; init; }

    /// <summary>
    /// 应用 Id
    /// </summary>
    public string? AppId { get; set; }

    /// <summary>
    /// 会话 Id
    /// </summary>
    public string? SessionId { get; set; }

    /// <summary>
    /// 用户名
    /// </summary>
    public string? UserName { get; set; }
}
