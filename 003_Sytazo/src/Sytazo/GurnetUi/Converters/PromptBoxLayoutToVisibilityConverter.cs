/*
 * Returns false only when the value is PromptBoxLayout.OnlyPrimary; any other layout, null or
 * non-layout value gives true, and conversion back is not supported.
 */
using Avalonia.Data;
using Avalonia.Data.Converters;
using System;
using System.Globalization;
using Sytazo.GurnetUi.Controls;

namespace Sytazo.GurnetUi.Converters
{
    internal class PromptBoxLayoutToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is PromptBoxLayout layout && layout == PromptBoxLayout.OnlyPrimary);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
