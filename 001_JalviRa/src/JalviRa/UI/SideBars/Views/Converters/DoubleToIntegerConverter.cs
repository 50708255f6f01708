/*
 * Rounds a bound double to int with Math.Round, whose default midpoint rule rounds to even, so 2.5
 * becomes 2 and 3.5 becomes 4. Values that are not double pass through unchanged, and converting
 * back throws.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace JalviRa.UI.SideBars.Views.Converters;

/// <summary>
/// 将小数四舍五入为整数，如滑块的值 49.6 显示为 50
/// </summary>
public class DoubleToIntegerConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return value is double number ? (int)Math.Round(number) : value;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
