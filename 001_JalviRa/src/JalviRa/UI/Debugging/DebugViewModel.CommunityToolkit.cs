/*
 * Holds debug switches for data binding; the toolkit's source generator turns each
 * [ObservableProperty] field into a public property that raises change notifications.
 */
using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using Avalonia.Media;
using Avalonia;
using Avalonia.Threading;
using dotnetCampus.Localizations;

namespace JalviRa.UI.Debugging;

public partial class DebugViewModel : ObservableObject
{
    public DebugViewModel()
    {
        // Read once at construction; the property is get-only, so it will not follow later changes
        // to the default font.
        CurrentDefaultFontFamily = FontFamily.Default.Name;
    }
    [ObservableProperty]
    private bool attachDevTools = false;

    public string CurrentDefaultFontFamily { get; }

    [ObservableProperty]
    private bool _fps;

    [ObservableProperty]
    private bool _dirtyRects;

    [ObservableProperty]
    private bool _layoutTimeGraph;

    [ObservableProperty]
    private bool _renderTimeGraph;
}
