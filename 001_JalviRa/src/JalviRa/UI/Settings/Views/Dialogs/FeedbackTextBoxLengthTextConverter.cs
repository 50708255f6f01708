/*
 * Builds a "current/maximum" length string for an Avalonia multi-binding. The first bound value is
 * the text and the second is the maximum as an int.
 */
using Avalonia.Data.Converters;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace JalviRa.UI.Settings.Views.Dialogs;

public class FeedbackTextBoxLengthTextConverter : IMultiValueConverter
{
    public object? Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
    {
        // Exactly two values are required; any other count throws.
        if (values.Count == 2)
        {
            var maxLength = values[1];

            // 值1
            if (maxLength is int max)
            {
                if (values[0] is string text)
                {
                    // For the text "hello" and a max of 200, the result is "5/200".
                    return $"{text.Length}/{max}";
                }
                else if (values[0] is null)
                {
                    // Null text counts as empty, giving for example "0/200".
                    return $"0/{max}";
                }
            }
        }

        // Reached when the count is wrong, the maximum is not an int, or the first value is
        // neither a string nor null.
        throw new NotSupportedException();
    }

    public static FeedbackTextBoxLengthTextConverter Instance = new FeedbackTextBoxLengthTextConverter();
}
