using Avalonia.Data.Converters;
using System.Globalization;

namespace JalviRa.Utils.Converters;

/// <summary>
/// Maps null to Null and any other value to NotNull, which defaults to true.
/// </summary>
public class NullToBooleanConverter : IValueConverter
{
    public bool Null { get; set; }
    public bool NotNull { get; set; } = true;

    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return value is null ? Null : NotNull;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
