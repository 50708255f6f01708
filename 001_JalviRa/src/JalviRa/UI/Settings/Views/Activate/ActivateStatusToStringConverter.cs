/*
 * Maps an ActivateStatus binding value to its fixed display label, one label for each of the three
 * handled members.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using JalviRa.UI.Settings.ViewModels;

namespace JalviRa.UI.Settings.Views.Activate;

/// <summary>
/// 将 <see cref="ActivateStatus"/> 转换为对应的字符串
/// </summary>
public class ActivateStatusToStringConverter : IValueConverter
{
    public static ActivateStatusToStringConverter Instance { get; } = new();

    /// <summary>
    /// Null, a non-ActivateStatus value, or an enum member outside the three handled cases throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is ActivateStatus activateStatus ? activateStatus switch
        {
            ActivateStatus.Activated => "已激活",
            ActivateStatus.Unactivated => "未激活",
            ActivateStatus.Expired => "已失效",
            _ => throw new ArgumentOutOfRangeException()
        } : throw new ArgumentOutOfRangeException();

    /// <summary>
    /// One-way only, so a two-way binding cannot write a label back.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
