/*
 * Turns a DesktopFileType value into a bitmap for display by loading the PNG asset named after the
 * enum member. Each type's image is cached after its first load. Any other input gives null, and
 * converting back throws NotSupportedException.
 */
using Avalonia.Data.Converters;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using JalviRa.UI.SideBars.ViewModels.Apps;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;

namespace JalviRa.UI.SideBars.Views.SideModules;

internal class FileTypeToImageConverter : IValueConverter
{
    /// <summary>
    /// This per-instance cache is filled on demand and never cleared.
    /// </summary>
    readonly Dictionary<DesktopFileType, IImage> _images = [];
    static IImage GetImageSource(string fileIconName)
    {
        var assembly = Assembly.GetAssembly(typeof(FileTypeToImageConverter));
        // The avares URI takes its authority from this assembly's name, and the file name is the
        // enum member's text, so each member needs a matching PNG in FileIcons.
        using var assets = AssetLoader.Open(new Uri($"avares://{assembly?.GetName().Name}/" +
            $"Assets/Icons/FileIcons/" +
            $"{fileIconName}.png"));
        // The stream is disposed when the method returns, after the bitmap has been built from it.
        return new Bitmap(assets);
    }

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is DesktopFileType type)
        {
            if (!_images.TryGetValue(type, out var image))
            {
                image = GetImageSource(type.ToString());
                _images[type] = image;
            }
            return image;
        }
        return null;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => throw new NotSupportedException();
}
