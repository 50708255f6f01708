namespace JalviRa.UI.Settings.ViewModels
{
    /// <summary>
    /// Web API response envelope whose Data is a JSON text for the caller to deserialize.
    /// </summary>
    record ApiModel(string? Code, int StatusCode, string? Message, string? Data);
}
