/*
 * Builds a date-range label from three multi-binding values (status, start date, end date),
 * returning "--" whenever the range cannot be shown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Avalonia.Data.Converters;
using JalviRa.UI.Settings.ViewModels;

namespace JalviRa.UI.Settings.Views.Activate;

/// <summary>
/// 将激活状态与授权有效期转换为日期范围文本
/// </summary>
public class ExpiryDateTextConverter : IMultiValueConverter
{
    public static ExpiryDateTextConverter Instance = new();

    public object? Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
    {
        const string defaultText = "--";

        // Every check must pass: exactly three values, the right types in that order, and a status
        // other than Unactivated.
        if (values is { Count: 3 }
            && values[0] is ActivateStatus status
            && values[1] is DateOnly startDate
            && values[2] is DateOnly endDate
            && status is not ActivateStatus.Unactivated)
        {
            // DateOnly.MinValue means unset. Both unset gives "--". An unset end gives the
            // formatted start date followed by " - --".
            if (startDate == DateOnly.MinValue && endDate == DateOnly.MinValue)
            {
                return defaultText;
            }

            if (endDate == DateOnly.MinValue)
            {
                return $"{startDate:yyyy.MM.dd} - {defaultText}";
            }

            // An unset start with a set end is not caught above, so it prints as "0001.01.01"
            // before the end date.
            return $"{startDate:yyyy.MM.dd} - {endDate:yyyy.MM.dd}";
        }

        return defaultText;
    }
}
