using System.Runtime.CompilerServices;
using Sytazo.Configurations;

namespace JalviRa.Apis.Services.Foundation;

/// <summary>
/// 能保存字符串列表的配置：一个列表存为一个值，每项一行。
/// </summary>
public abstract class ComplexConfiguration : Configuration
{
    /// <summary>
    /// 读取列表；没有值时为空列表。
    /// </summary>
    protected string[] GetArray([CallerMemberName] string key = "")
        => GetString(key)?.Split('\n', StringSplitOptions.RemoveEmptyEntries) ?? [];

    /// <summary>
    /// 保存列表。
    /// </summary>
    protected void SetArray(IEnumerable<string> value, [CallerMemberName] string key = "")
        => SetValue(string.Join('\n', value), key);
}
