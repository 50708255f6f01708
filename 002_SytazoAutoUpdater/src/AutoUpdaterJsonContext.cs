namespace Sytazo.AutoUpdater
{
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Sytazo.AutoUpdater.UdiEventObject<global::Sytazo.AutoUpdater.UpdateInfo>))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Sytazo.AutoUpdater.ProgressInfo))]
    internal partial class AutoUpdaterJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
