namespace JalviRa.UI.SideBars.ViewModels.ProcessManager
{
    [System.Text.Json.Serialization.JsonSerializable(typeof(VisibleWindows))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(WindowDetail))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(MessageWrapper))]
    internal partial class ProcessManagerJsonContext : System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
