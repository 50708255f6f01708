/*
 * Maps an integer binding value to a boolean for Avalonia one-way bindings: values below 3 give
 * true, and 3 or more give false.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace JalviRa.UI.Settings.Views.Dialogs;

public class AddImageButtonIsVisibleConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is int count)
        {
            // The threshold is inclusive, so 2 gives true and 3 gives false. Negative numbers also
            // give true.
            if (count >= 3)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        // Any non-int input, including null, throws instead of falling back to a default.
        throw new NotSupportedException();
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Conversion back to the source is not supported.
        throw new NotSupportedException();
    }

    /// <summary>
    /// 静态实例
    /// </summary>
    public static AddImageButtonIsVisibleConverter Instance = new AddImageButtonIsVisibleConverter();
}
