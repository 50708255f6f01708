/*
 * Source-generated System.Text.Json context for the two request bodies PhysicalButtonManager
 * posts. Serialize calls use SeewoIfpContext.Default.<Type>, so any new body type needs its own
 * JsonSerializable attribute here.
 */
using System.Text.Json.Serialization;

namespace JalviRa.UI.SideBars.ViewModels.EasiObservation
{
    [JsonSerializable(typeof(HeartBeatInfo))]
    [JsonSerializable(typeof(ChangeLightStatusInfo))]
	internal partial class SeewoIfpContext : JsonSerializerContext
	{
	}
}
namespace JalviRa.UI.SideBars.ViewModels.EasiObservation
{
	/// <summary>
	/// Body of the change-light-status request, with keys "appCode" and "lightStatus".
	/// </summary>
	internal class ChangeLightStatusInfo
	{
		[System.Text.Json.Serialization.JsonPropertyName("appCode")]
		public string? AppCode { get; set; }
		[System.Text.Json.Serialization.JsonPropertyName("lightStatus")]
		public int LightStatus { get; set; }
	}
}
namespace JalviRa.UI.SideBars.ViewModels.EasiObservation
{
	/// <summary>
	/// Body of the heartbeat request, which carries only "appCode".
	/// </summary>
	internal class HeartBeatInfo
	{
		[System.Text.Json.Serialization.JsonPropertyName("appCode")]
		public string? AppCode { get; set; }
	}
}
