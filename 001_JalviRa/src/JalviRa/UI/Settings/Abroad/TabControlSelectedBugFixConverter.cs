using System;
using System.Globalization;
using Avalonia.Data.Converters;
using Avalonia.Media;

namespace JalviRa.UI.Settings.Abroad;

/// <summary>
/// 修复 TabControl 的一个 Bug：
/// 选中的 TabItem 的 Style 中的 Border 在失去交点后不恢复的问题
/// </summary>
public class TabControlSelectedBugFixConverter : IValueConverter
{
    /// <inheritdoc />
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // The input value and parameter are ignored, so every bound border gets a transparent
        // brush whatever the selection or focus state.
        return Brushes.Transparent;
    }

    /// <inheritdoc />
    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
