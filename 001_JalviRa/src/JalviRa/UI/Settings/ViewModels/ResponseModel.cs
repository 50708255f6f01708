/*
 * Immutable response envelope holding a code, a status code, a message and a JSON data object.
 */
namespace JalviRa.UI.Settings.ViewModels
{
    record ResponseModel(string Code, int StatusCode, string Message, System.Text.Json.Nodes.JsonObject Data);
}
