/*
 * Replaces the value of one top-level JSON property with a boolean literal and returns the updated
 * JSON text through Build. SetProperty re-parses the stored element, copies each property into a
 * dictionary with the matching one swapped, and serializes that dictionary back into the stored
 * element. Repeated calls therefore build on each other's edits.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace JalviRa.UI.Settings.Abroad.Pages;

public class JsonDocumentBuilder
{
    private JsonElement _jsonElement;

    public JsonDocumentBuilder(JsonElement jsonElement)
    {
        _jsonElement = jsonElement;
    }

    /// <summary>
    /// Only an existing key is replaced, so an absent name leaves the JSON unchanged. A root that
    /// is not an object makes EnumerateObject throw.
    /// </summary>
    public void SetProperty(string propertyName, bool newValue)
    {
        using JsonDocument jsonDocument = JsonDocument.Parse(_jsonElement.GetRawText());
        // 克隆原始 JsonDocument 的根元素
        var originalRoot = jsonDocument.RootElement.Clone();
        
        // 创建一个新的字典来存储修改后的属性
        var newRoot = new Dictionary<string, JsonElement>();

        // 遍历原始的根元素的属性
        foreach (var property in originalRoot.EnumerateObject())
        {
            // 如果属性名匹配，则设置新的值
            if (property.NameEquals(propertyName))
            {
                // bool.ToString gives "True" or "False", and lowercasing turns these into the JSON
                // literals true and false.
                newRoot[property.Name] = JsonDocument.Parse (newValue.ToString().ToLower()).RootElement;
            }
            else
            {
                // 克隆未修改的属性值
                newRoot[property.Name] = property.Value.Clone();
            }
        }

        // 将新的字典转换为 JsonElement
        _jsonElement = JsonDocument.Parse(JsonSerializer.Serialize(newRoot)).RootElement;
    }
    
    public string Build()
    {
        return _jsonElement.GetRawText();
    }
}
