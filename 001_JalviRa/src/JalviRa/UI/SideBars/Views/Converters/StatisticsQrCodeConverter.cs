/*
 * Turns a non-blank string into a QR code image file and returns that file's path, so the binding
 * target gets a path; blank input or any failure, which is logged, gives null.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using DotNetCampus.Logging;
using QRCoder;
using SixLabors.ImageSharp;

namespace JalviRa.UI.SideBars.Views.Converters;

public class StatisticsQrCodeConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        try
        {
            if (value is string url && !string.IsNullOrWhiteSpace(url))
            {
                var qrCode = QRCodeHelper.GetQRCode(url);
                // Each conversion writes a new file in the temp folder, named by a GUID in "N"
                // format (32 hex digits, no hyphens), so earlier files are never overwritten.
                var saveFilePath = System.IO.Path.Combine(JalviRa.Apis.Esb.Path.TempFolder, $"{Guid.NewGuid():N}.png");
                qrCode.Save(saveFilePath);

                return saveFilePath;
            }
        }
        catch (Exception e)
        {
            Log.Error("StatisticsQrCodeConverter Error", e);
        }

        return null;
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new System.NotSupportedException();
    }
}
