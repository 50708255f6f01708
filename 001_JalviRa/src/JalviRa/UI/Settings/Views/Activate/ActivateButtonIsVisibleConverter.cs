/*
 * Maps an ActivateStatus binding value to a boolean for a button's visibility: true for
 * Unactivated and Expired, false for Activated.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using JalviRa.UI.Settings.ViewModels;

namespace JalviRa.UI.Settings.Views.Activate;

/// <summary>
/// 将 <see cref="ActivateStatus"/> 转换为布尔值，以表示激活按钮是否可见
/// </summary>
public class ActivateButtonIsVisibleConverter : IValueConverter
{
    public static ActivateButtonIsVisibleConverter Instance { get; } = new();

    /// <summary>
    /// Any other input, including null, a non-ActivateStatus value or an undefined enum member,
    /// throws ArgumentOutOfRangeException instead of defaulting to hidden.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is ActivateStatus activateStatus ? activateStatus switch
        {
            ActivateStatus.Activated => false,
            ActivateStatus.Unactivated => true,
            ActivateStatus.Expired => true,
            _ => throw new ArgumentOutOfRangeException()
        } : throw new ArgumentOutOfRangeException();

    /// <summary>
    /// One-way only: converting back throws NotSupportedException.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
