/*
 * Yields true only when the bound value and the converter parameter are both ActivateStatus and
 * are equal. Any other value or parameter type gives false, and converting back throws.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using JalviRa.UI.Settings.ViewModels;

namespace JalviRa.UI.Settings.Views.Activate;

/// <summary>
/// 判断 <see cref="ActivateStatus"/> 是否为参数给出的状态，用于切换状态标签的样式类
/// </summary>
public class ActivateStatusToBoolConverter : IValueConverter
{
    public static ActivateStatusToBoolConverter Instance { get; } = new();

    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is ActivateStatus activateStatus && parameter is ActivateStatus expected && activateStatus == expected;

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
