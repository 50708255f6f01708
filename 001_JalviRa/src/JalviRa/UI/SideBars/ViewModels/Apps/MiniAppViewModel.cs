/*
 * Wraps a mini-app descriptor for the side bar, exposing its display name, an equality key and an
 * icon that is filled in on demand. UpdateIconImageAsync picks the icon source by descriptor type:
 * in-process apps ask the supplied locator by icon key, and local executables search the disk
 * first. Both fall back to the locator's default mini-app image.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Avalonia.Media;
using JalviRa.Apis.Services.Apps.MiniApps;
using JalviRa.UI.Utils;
using ReactiveUI;

namespace JalviRa.UI.SideBars.ViewModels.Apps;

public class MiniAppViewModel : ReactiveObject
{
    private IImage? _icon;

    public MiniAppViewModel(MiniAppInfo info)
    {
        Info = info;
    }

    public MiniAppInfo Info { get; }

    public string Name => Info.DisplayName;

    public IImage? Icon
    {
        get => _icon;
        // The private setter raises a change notification, so bound views refresh once an icon is
        // assigned.
        private set => this.RaiseAndSetIfChanged(ref _icon, value);
    }

    public object EqualityKey => Info.EqualityKey;

    public Task UpdateIconImageAsync(
        Func<string, IImage?>? imageLocator,
        int desiredIconSize)
    {
        // Once an icon is set, later calls keep it; if resolution yields null, the next call tries
        // again.
        if (Icon is null)
        {
            // Descriptor types other than these two leave the icon null.
            Icon = Info switch
            {
                InProcessMiniAppInfo inpInfo =>
                    imageLocator?.Invoke($"Image.MiniApp.{inpInfo.IconKey}") ??
                    imageLocator?.Invoke("Image.MiniApp.Default"),

                LocalExecutableMiniAppInfo exeInfo =>
                    SearchIconImageFile(exeInfo.Name, exeInfo.IconPath) ??
                    imageLocator?.Invoke("Image.MiniApp.Default"),

                _ => null,
            };
        }

        // All the work above is synchronous, so a completed task is returned.
        return Task.CompletedTask;
    }

    private static IImage? SearchIconImageFile(string name, string? iconPath)
    {
        if (iconPath is null)
        {
            return null;
        }

        var desiredIconSize = UIConstValues.GetUIScaledAppIconSize(24);

        // A file path is loaded directly. For a directory, the name picks the file, e.g. "calc"
        // tries "calc_sideslipbar_normal.png" and then the .svg.
        if (File.Exists(iconPath))
        {
            return ImageLoader.TryLoadFromFile(iconPath, desiredIconSize);
        }

        if (Directory.Exists(iconPath))
        {
            return ImageLoader.TryLoadFromFile(Path.Combine(iconPath, $"{name}_sideslipbar_normal.png"), desiredIconSize) ??
                   ImageLoader.TryLoadFromFile(Path.Combine(iconPath, $"{name}_sideslipbar_normal.svg"), desiredIconSize);
        }

        // A path that is neither returns null, so the caller falls back to the default image.
        return null;
    }
}
