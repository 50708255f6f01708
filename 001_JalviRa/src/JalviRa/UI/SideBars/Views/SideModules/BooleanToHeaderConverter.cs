/*
 * Chooses an app's localized context-menu header from its pinned flag. Only a boxed true selects
 * Unfixed, while false, null or any other value selects Fixed. Converting back throws.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using JalviRa.Localizations;

namespace JalviRa.UI.SideBars.Views.SideModules;

/// <summary>
/// 应用是否已固定转为其菜单项的文字：已固定的显示“取消固定”，否则显示“固定应用”
/// </summary>
internal class BooleanToHeaderConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return (string)(value is true ? Lang.Current.LocalApp.Unfixed : Lang.Current.LocalApp.Fixed);
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
