/*
 * Maps a bound bool to one of two configurable bool values, any non-bool (including null) to
 * Default, and maps back by matching the incoming bool against those two values.
 */
using Avalonia.Data.Converters;
using System.Globalization;

namespace JalviRa.Utils.Converters;

public class BooleanToBooleanConverter : IValueConverter
{
    public bool True { get; set; }

    public bool False { get; set; }

    public bool Default { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is bool boolean ? boolean ? True : False : Default;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is bool boolean)
        {
            // True is tested before False, so with True=false and False=true (an inverter)
            // ConvertBack(false) gives true; when both are set to the same value, only that value
            // matches and the other value falls through to null.
            if (boolean == True)
            {
                return true;
            }

            if (boolean == False)
            {
                return false;
            }
        }

        return null;
    }
}
