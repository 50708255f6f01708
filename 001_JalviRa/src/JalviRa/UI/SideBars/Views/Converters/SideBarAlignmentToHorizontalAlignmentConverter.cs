/*
 * Maps SideBarAlignment to HorizontalAlignment through ToHorizontalAlignment and back through
 * ToSideBarAlignment. Any other input, including null, falls back to Left in either direction.
 */
using Avalonia.Data.Converters;
using Avalonia.Layout;
using System;
using System.Globalization;
using JalviRa.Apis.Services.SideBarActions;

namespace JalviRa.UI.SideBars.Views.Converters;

/// <summary>
/// 将侧边栏对齐方式转换为视图用于布局容器的等效枚举值
/// </summary>
public class SideBarAlignmentToHorizontalAlignmentConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return value is SideBarAlignment sideBarAlignment ? sideBarAlignment.ToHorizontalAlignment() : HorizontalAlignment.Left;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // This is the reverse of Convert, and it mirrors
        // HorizontalAlignmentToSideBarAlignmentConverter.
        return value is HorizontalAlignment horizontalAlignment ? horizontalAlignment.ToSideBarAlignment() : SideBarAlignment.Left;
    }
}
