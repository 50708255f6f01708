/*
 * Turns a side bar's horizontal docking into a CornerRadius that rounds only the corners away from
 * the docked screen edge, using the configurable Radius.
 */
using Avalonia;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using System;
using System.Globalization;

namespace JalviRa.UI.SideBars.Views.Converters;

/// <summary>
/// 将停靠方位与圆角大小转换为指定圆角具体值
/// </summary>
public class HorizontalAlignmentToCornerRadiusConverter : IValueConverter
{
    public double Radius { get; set; }

    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // CornerRadius takes top-left, top-right, bottom-right, bottom-left. With Radius 8, Left
        // gives (0,8,8,0). Center, Stretch or a non-alignment value rounds all four corners.
        return value is HorizontalAlignment horizontalAlignment
            ? horizontalAlignment switch
            {
                HorizontalAlignment.Left => new CornerRadius(0, Radius, Radius, 0),
                HorizontalAlignment.Right => new CornerRadius(Radius, 0, 0, Radius),
                _ => new CornerRadius(Radius)
            }
            : new CornerRadius(Radius);
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // The conversion is one-way only.
        throw new NotSupportedException();
    }
}
