/*
 * Picks one icon from a list for a target size. It prefers an exact size match, then the smallest
 * larger icon, then the largest smaller one. When no target is given it takes the largest overall.
 */
namespace JalviRa.Utils.Linq;

/// <summary>
/// 提供图标选择优化的Linq扩展方法
/// </summary>
public static class IconSizeSelectionExtensions
{
    /// <summary>
    /// 智能选择最佳尺寸的图标
    /// </summary>
    /// <typeparam name="T">图标类型</typeparam>
    /// <param name="icons">图标列表</param>
    /// <param name="desiredUniformSize">期望的统一尺寸</param>
    /// <param name="sizeSelector">尺寸选择器</param>
    /// <returns>最佳图标</returns>
    public static T? SelectBestSizedIcon<T>(
        this IReadOnlyList<T> icons,
        int? desiredUniformSize,
        Func<T, int> sizeSelector)
    {
        if (!desiredUniformSize.HasValue)
        {
            // 如果没有期望尺寸，选择最大的
            return icons.MaxBy(sizeSelector);
        }

        // 1. 优先选择精确匹配级数的图标
        var exactMatch = icons.FirstOrDefault(x => sizeSelector(x) == desiredUniformSize);
        if (!Equals(exactMatch, default(T)))
        {
            return exactMatch;
        }

        // 2. 选择对指定图标级数向上取整的图标
        var largerIcon = icons.Where(x => sizeSelector(x) >= desiredUniformSize).OrderBy(sizeSelector).FirstOrDefault();
        if (!Equals(largerIcon, default(T)))
        {
            return largerIcon;
        }
        
        // 3. 如果没有向上取整的，选择最大的
        var smallerIcon = icons.Where(x => sizeSelector(x) < desiredUniformSize).OrderByDescending(sizeSelector).FirstOrDefault();
        if (!Equals(smallerIcon, default(T)))
        {
            return smallerIcon;
        }

        return icons.MaxBy(sizeSelector);
    }
}
