/*
 * Settings section holding the Initialize flag, the configured tool IDs and KnownNewTools, all
 * stored through the ComplexConfiguration accessors. ConfigTools never stores an empty array: an
 * empty value is replaced by a placeholder ID, which the getter strips out along with duplicates.
 */
using System.Collections.Generic;
using System.Linq;
using JalviRa.Apis.Services.Foundation;

namespace JalviRa.Apis.Services.Apps.MiniApps.Configs;

/// <summary>
/// 小工具配置文件
/// </summary>
public class MiniAppsConfiguration : ComplexConfiguration
{
    //请勿使用Value前缀命名，其前缀被用作Configurator的ToKey拓展方法使用。

    private const string DefaultMiniAppId = "DefaultMiniAppId";

    /// <summary>
    /// 指定是否已初始化，如果未初始化时将使用MiniAppsConstValues.DefaultMiniAppIds
    /// </summary>
    public bool? Initialize
    {
        get => GetBoolean();
        set => SetValue(value);
    }

    public IEnumerable<string> ConfigTools
    {
        get
        {
            var tools = GetArray().ToList();
            //去除可能存在的特殊的默认小工具 ID
            tools.Remove(DefaultMiniAppId);
            return tools.Distinct();
        }
        // For example, setting [] stores ["DefaultMiniAppId"], and reading it back gives an empty
        // list. Setting ["a","a"] stores both entries, and the getter yields ["a"].
        set => SetArray(value.Any() ? value : [DefaultMiniAppId]);
    }

    public IEnumerable<string> KnownNewTools
    {
        get => GetArray();
        set => SetArray(value);
    }
}
