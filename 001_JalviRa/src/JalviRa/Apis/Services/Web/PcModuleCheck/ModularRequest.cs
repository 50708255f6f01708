/*
 * Base for requests that carry a list of module names. GetModularRequestArgs joins them with
 * commas and no trailing separator.
 */
using System.Text;
using Sytazo.Net.Http;

namespace JalviRa.Apis.Services.Web.PcModuleCheck;

/// <summary>
/// 一个模块化的接口，支持灰度
/// </summary>
public abstract class ModularRequest : JsonRequest

{
    /// <summary>
    /// 获取模块化请求参数，支持自动拼接逗号
    /// </summary>
    protected string GetModularRequestArgs(params string[] modules)
    {
        // 模块逗号分割
        var moduleBuilder = new StringBuilder();
        // Marks the first name so that a comma goes before every later one: no names give an empty
        // string, and ("x", "y", "z") gives "x,y,z".
        var isFirst = true;
        foreach (var module in modules)
        {
            if (isFirst)
            {
                isFirst = false;
            }
            else
            {
                moduleBuilder.Append(',');
            }
            moduleBuilder.Append(module);
        }
        return moduleBuilder.ToString();
    }
}
