using Avalonia.Data.Converters;
using System.Globalization;

namespace JalviRa.Utils.Converters;

/// <summary>
/// Gives true only for an int equal to Target. Null and other types give false.
/// </summary>
public class SpecificInt32ToBooleanConverter : IValueConverter
{
    public int Target { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is int i && i == Target;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
