using System.Threading.Tasks;
using Avalonia.Media.Imaging;
using JalviRa.Apis.Services.DesktopIcons;
using JalviRa.Apis.Services.DesktopWindows;
using JalviRa.Framework.Input.Commands;
using JalviRa.UI.Utils;
using ReactiveUI;

namespace JalviRa.UI.SideBars.ViewModels.Apps;

/// <summary>
/// View model for one open top-level window shown in the side panel; the window id is its equality
/// key, so a window that stays open keeps its entry when the list is refreshed.
/// </summary>
public sealed class DesktopWindowViewModel : ReactiveObject, IAppViewModel<DesktopWindowInfo>
{
    public DesktopWindowViewModel(DesktopWindowManager manager, DesktopWindowInfo info)
    {
        Info = info;
        OpenCommand = new AsyncCommand(() =>
        {
            manager.OpenWindow(info.Id);
            return Task.CompletedTask;
        });
    }

    public DesktopWindowInfo Info { get; }

    public string Name => Info.Title;

    public string? IconPath => Info.IconPath;

    public object EqualityKey => Info.Id;

    /// <summary>
    /// An open window is never a pinned entry.
    /// </summary>
    public bool IsPinnedApp => false;

    public bool IsLastPinnedApp => false;

    private Bitmap? _icon;

    public Bitmap? Icon
    {
        get => _icon;
        private set => this.RaiseAndSetIfChanged(ref _icon, value);
    }

    public AsyncCommand OpenCommand { get; }

    /// <summary>
    /// Loads the icon once, from the window's icon file when it has one, else from the window
    /// itself; any failure leaves Icon null so the next refresh can try again.
    /// </summary>
    public async Task UpdateIconImageAsync(int desiredIconSize)
    {
        if (Icon is not null)
        {
            return;
        }

        try
        {
            Icon = await Task.Run(() => Info.IconPath is { } iconPath
                ? ImageLoader.TryLoadFromFile(iconPath, desiredIconSize)
                : NativeIconHelper.DesktopWindow.GetDesktopIconFileOfWindow(Info.Id, desiredIconSize));
        }
        catch
        {
            // 无所谓
        }
    }
}
