using Newtonsoft.Json;

namespace JalviRa.UI.SideBars.Views.SideModules;

/// <summary>
/// UDI 调用的参数包装：<c>{"params": ...}</c>。
/// </summary>
public record InvokeParams<T>([property: JsonProperty("params")] T Params);
