/*
 * Multi-binding converter that subtracts a thickness's top and bottom from a height, e.g. height
 * 100 with top 8 and bottom 12 gives 80; a wrong count or wrong types yield NaN.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Avalonia;
using Avalonia.Data.Converters;

namespace JalviRa.UI.SideBars.Views.Converters;

public class RootBorderToViewBoxHeightConverter : IMultiValueConverter
{
    public object? Convert(IList<object?>? values, Type targetType, object? parameter, CultureInfo culture)
    {
        if (values is {Count: 2})
        {
            if (values[0] is double height && values[1] is Thickness thickness)
            {
                return height - thickness.Top - thickness.Bottom;
            }
        }

        return double.NaN;
    }
}
