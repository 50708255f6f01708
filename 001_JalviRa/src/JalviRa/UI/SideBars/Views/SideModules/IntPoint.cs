using Newtonsoft.Json;

namespace JalviRa.UI.SideBars.Views.SideModules;

/// <summary>
/// 屏幕上以像素为单位的整数点。
/// </summary>
public record IntPoint([property: JsonProperty("x")] int X, [property: JsonProperty("y")] int Y);
