/*
 * Gives the grid column of a prompt box's primary or secondary button for a PromptBoxLayout,
 * reading from whichever of two static tables the binding passes as the parameter. A mismatched
 * parameter or value type, or an unlisted layout, gives column 0.
 */
using Avalonia;
using Avalonia.Data;
using Avalonia.Data.Converters;
using System;
using System.Collections.Generic;
using System.Globalization;
using Sytazo.GurnetUi.Controls;

namespace Sytazo.GurnetUi.Converters
{
    internal class PromptBoxLayoutConverter : IValueConverter
    {
        /// <summary>
        /// Buttons take columns 0 and 2 and never 1, with the two tables giving different columns
        /// for each layout; SecondaryAndPrimary swaps them, and OnlyPrimary still assigns the
        /// secondary column 2.
        /// </summary>
        public static readonly IReadOnlyDictionary<PromptBoxLayout, int> PrimaryButtonColumnParameter = new Dictionary<PromptBoxLayout, int>()
        {
            {  PromptBoxLayout.OnlyPrimary, 0 },
            {  PromptBoxLayout.PrimaryAndSecondary, 0 },
            {  PromptBoxLayout.SecondaryAndPrimary, 2 },
        };
        public static readonly IReadOnlyDictionary<PromptBoxLayout, int> SecondaryButtonColumnParameter = new Dictionary<PromptBoxLayout, int>()
        {
            {  PromptBoxLayout.OnlyPrimary, 2 },
            {  PromptBoxLayout.PrimaryAndSecondary, 2 },
            {  PromptBoxLayout.SecondaryAndPrimary, 0 },
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is IReadOnlyDictionary<PromptBoxLayout,int> dictionary && value is PromptBoxLayout layout)
            {
                return dictionary.GetValueOrDefault(layout, 0);
            }
            else
            {
                return 0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
