/*
 * Picks one of two configurable Thickness values from a bound bool, for one-way bindings only.
 */
using Avalonia;
using Avalonia.Data.Converters;
using System.Globalization;

namespace JalviRa.Utils.Converters;

public class BooleanToThicknessConverter : IValueConverter
{
    public Thickness True { get; set; }

    public Thickness False { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A non-bool value, null included, yields default(Thickness), which is zero on every side.
        return value is bool boolean ? boolean ? True : False : default;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
