#nullable enable

using System.Threading.Tasks;

namespace JalviRa.UI.Core;

/// <summary>
/// 表示侧边栏数据提供程序
/// </summary>
public interface ISideBarDataProvider
{
    /// <summary>
    /// 更新数据
    /// </summary>
    /// <returns></returns>
    Task UpdateDataAsync();
}
