/*
 * Payload whose start page maps to the JSON key "startPage".
 */
using System.Text.Json.Serialization;

namespace JalviRa.UI.SideBars.Views.Main;

record OpenSettingParams([property: JsonPropertyName("startPage")] string StartPage);
