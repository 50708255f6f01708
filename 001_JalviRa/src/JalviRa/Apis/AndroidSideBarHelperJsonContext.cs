#pragma warning disable CS8618

using System.Text.Json.Serialization;

namespace JalviRa.Apis;

/// <summary>
/// 安卓端辅助应用 JSON 序列化上下文。
/// </summary>
[JsonSerializable(typeof(ServiceStatusInfo))]
internal partial class AndroidSideBarHelperJsonContext : JsonSerializerContext
{
}
