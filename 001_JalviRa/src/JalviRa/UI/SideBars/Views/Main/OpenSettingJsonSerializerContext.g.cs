namespace JalviRa.UI.SideBars.Views.Main
{
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::JalviRa.UI.SideBars.Views.Main.OpenSettingParams))]
    internal partial class OpenSettingJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
    }
}
