/*
 * Multi-value converter that returns the first non-null entry among the bound values, in binding
 * order, so later bindings act as fallbacks for earlier ones; it converts one way only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace Sytazo.GurnetUi.Converters
{
    internal class FirstUsableObjectMultiConverter : IMultiValueConverter
    {
        public object? Convert(IList<object?> values, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
        {
            if(values is null)
            {
                return null;
            }
            else
            {
                // Only null is skipped; an empty list or a list of all nulls gives null.
                return values.FirstOrDefault(x => (x is not null));
            }
        }

        public object?[] ConvertBack(object? value, Type[] targetTypes, object? parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
