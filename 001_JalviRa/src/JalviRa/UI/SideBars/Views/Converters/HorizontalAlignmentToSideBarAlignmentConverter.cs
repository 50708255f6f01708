/*
 * Maps HorizontalAlignment to SideBarAlignment through ToSideBarAlignment and back through
 * ToHorizontalAlignment. Any other input, including null, falls back to Left in either direction.
 */
using System;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using JalviRa.Apis.Services.SideBarActions;
using System.Globalization;

namespace JalviRa.UI.SideBars.Views.Converters;

/// <summary>
/// 将视图用于布局容器的等效枚举值转换为侧边栏对齐方式
/// </summary>
public class HorizontalAlignmentToSideBarAlignmentConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return value is HorizontalAlignment horizontalAlignment ? horizontalAlignment.ToSideBarAlignment() : SideBarAlignment.Left;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // This is the reverse of Convert, so the converter also works in two-way bindings.
        return value is SideBarAlignment horizontalAlignment ? horizontalAlignment.ToHorizontalAlignment() : HorizontalAlignment.Left;
    }
}
