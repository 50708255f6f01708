using System.ComponentModel;
using System.Threading.Tasks;
using Avalonia.Media.Imaging;
using JalviRa.Framework.Input.Commands;

namespace JalviRa.UI.SideBars.ViewModels.Apps;

/// <summary>
/// One app entry of the side panel's app lists: a pinned or installed app, or an open window.
/// </summary>
public interface IAppViewModel : INotifyPropertyChanged
{
    string Name { get; }

    string? IconPath { get; }

    Bitmap? Icon { get; }

    bool IsPinnedApp { get; }

    /// <summary>
    /// True only for the last of the pinned entries, after which a divider follows.
    /// </summary>
    bool IsLastPinnedApp { get; }

    /// <summary>
    /// Two entries with equal keys stand for the same app when a list is refreshed.
    /// </summary>
    object EqualityKey { get; }

    object Info { get; }

    /// <summary>
    /// Starts or raises the app.
    /// </summary>
    AsyncCommand OpenCommand { get; }

    /// <summary>
    /// Loads <see cref="Icon"/> at the given pixel size.
    /// </summary>
    Task UpdateIconImageAsync(int desiredIconSize);
}

/// <summary>
/// An app entry whose <see cref="Info"/> has a known type.
/// </summary>
public interface IAppViewModel<out TInfo> : IAppViewModel
    where TInfo : notnull
{
    new TInfo Info { get; }

    object IAppViewModel.Info => Info;
}
