/*
 * Turns a file path string into an Avalonia Bitmap for one-way image bindings.
 */
using System.Globalization;
using Avalonia.Data.Converters;
using Avalonia.Markup.Xaml.Converters;
using Avalonia.Media.Imaging;
using System;

namespace JalviRa.UI.Settings.Views.Dialogs;

public class FilePathToImageSourceConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is string path)
        {
            // Each conversion loads a new Bitmap from the file, with no caching. Any load error
            // from the Bitmap constructor reaches the caller.
            return new Bitmap(path);
        }

        // Non-string values, including null, throw.
        throw new NotSupportedException();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }

    public static FilePathToImageSourceConverter Instance = new FilePathToImageSourceConverter();
}
