// Replacement of AsyncImageLoader.Avalonia: the attached ImageLoader.Source of an Image, which loads the image from a
// URL (HTTP/HTTPS), an avares:// URI or a file path off the UI thread and shows it when it arrives.
using Avalonia;
using Avalonia.Controls;
using Avalonia.Logging;
using Avalonia.Media.Imaging;
using Avalonia.Platform;

namespace AsyncImageLoader;

/// <summary>
/// Loads the source of an <see cref="Image"/> asynchronously.
/// </summary>
public static class ImageLoader
{
    private static readonly HttpClient HttpClient = new();

    /// <summary>
    /// Where the image comes from: an HTTP or HTTPS URL, an avares:// URI, or a file path (absolute, or relative to
    /// the program's folder; a relative path not found there is taken as an asset of the program).
    /// </summary>
    public static readonly AttachedProperty<string?> SourceProperty =
        AvaloniaProperty.RegisterAttached<Image, string?>("Source", typeof(ImageLoader));

    static ImageLoader() => SourceProperty.Changed.AddClassHandler<Image>(OnSourceChanged);

    public static string? GetSource(Image element) => element.GetValue(SourceProperty);

    public static void SetSource(Image element, string? value) => element.SetValue(SourceProperty, value);

    private static async void OnSourceChanged(Image image, AvaloniaPropertyChangedEventArgs e)
    {
        var source = e.GetNewValue<string?>();
        image.Source = null;
        if (string.IsNullOrEmpty(source))
            return;

        Bitmap? bitmap;
        try
        {
            bitmap = await Task.Run(() => LoadAsync(source));
        }
        catch (Exception exception)
        {
            Logger.TryGet(LogEventLevel.Warning, nameof(ImageLoader))?.Log(image, "Cannot load image {Source}: {Exception}", source, exception);
            return;
        }

        // A source set while this one loaded wins.
        if (GetSource(image) == source)
            image.Source = bitmap;
        else
            bitmap.Dispose();
    }

    private static async Task<Bitmap> LoadAsync(string source)
    {
        if (Uri.TryCreate(source, UriKind.Absolute, out var uri) && !uri.IsFile)
        {
            if (uri.Scheme is "http" or "https")
            {
                var bytes = await HttpClient.GetByteArrayAsync(uri);
                return new Bitmap(new MemoryStream(bytes));
            }
            await using var asset = AssetLoader.Open(uri);
            return new Bitmap(asset);
        }

        var path = uri?.LocalPath ?? Path.Combine(AppContext.BaseDirectory, source);
        if (File.Exists(path))
            return new Bitmap(path);
        await using var programAsset = AssetLoader.Open(new Uri($"avares://{System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name}/{source.TrimStart('/')}"));
        return new Bitmap(programAsset);
    }
}
