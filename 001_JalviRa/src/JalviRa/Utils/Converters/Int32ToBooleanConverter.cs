/*
 * Turns a bound int into a bool, giving Zero for exactly 0 and Default for every other input.
 */
using Avalonia.Data.Converters;
using System.Globalization;

namespace JalviRa.Utils.Converters;

public class Int32ToBooleanConverter : IValueConverter
{
    public bool Zero { get; set; }

    public bool Default { get; set; } = true;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Non-int values, null included, also take Default; since Default starts as true and Zero
        // as false, an unconfigured instance reads "non-zero".
        return value is int i && i == 0 ? Zero : Default;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
