/*
 * Tests a QrCodeStatus against a bit mask given as the converter parameter's text, and returns
 * true when the two share any set bit.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using JalviRa.UI.SideBars.ViewModels.EasiObservation;

namespace JalviRa.UI.SideBars.Views.Converters;

/// <summary>
/// 二维码状态是否属于参数给出的状态之一；参数是 <see cref="QrCodeStatus"/> 各值按位或的结果，如 52 = QrCodeError | LoginFailed | NetworkError
/// </summary>
public class QrCodeStatusToIsVisibleConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // A value that is not a QrCodeStatus, or a parameter that does not parse, yields false.
        // With mask 52, a status of value 4 gives 4 & 52 = 4, which is true, and a status of value
        // 8 gives 8 & 52 = 0, which is false.
        return value is QrCodeStatus status
               && int.TryParse(parameter?.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var mask)
               && ((int)status & mask) != 0;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
