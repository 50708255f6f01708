/*
 * Multi-binding converter that yields true only when there are at least two values and every one
 * equals TargetBool; a single value, a null entry or any mismatch gives false.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Avalonia.Data.Converters;

namespace JalviRa.UI.SideBars.Views.Converters;

internal class AllBooleansToBooleanConverter : IMultiValueConverter
{
    public bool TargetBool { get; set; }

    public object Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
    {
        if (values.Count > 1 && values.All(v => v?.Equals(TargetBool) == true))
        {
            return true;
        }

        return false;
    }

    public object[] ConvertBack(object? value, Type[] targetTypes, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
