/*
 * Shows a tip message with an OK button that closes the window. Without position info the window
 * opens centered on screen. With a PositionInfo it waits for its first Loaded event, measures
 * itself, and scales its size by the screen's scaling. It then centers itself vertically against
 * the screen's left or right edge, inset by the scaled offset.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using DotNetCampus.Logging;

namespace JalviRa.UI.SideBars.Views.Dialogs;

/// <summary>
/// 位置信息
/// </summary>
/// <param name="IsRight">是否在右边</param>
/// <param name="Screen">屏幕</param>
/// <param name="OffsetX">X 偏移量</param>
public record PositionInfo(bool IsRight, Avalonia.Platform.Screen Screen, double OffsetX);

public partial class TipsWindow : Window
{
    private readonly PositionInfo _info;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [Obsolete("For XAML runtime loader only", true)]
    public TipsWindow()
    {
        //Do nothing. For xaml runtime loader only.
    }

    public TipsWindow(string info)
    {
        InitializeComponent();
        InfoText.Text = info;
        WindowStartupLocation = WindowStartupLocation.CenterScreen;
    }

    public TipsWindow(string info, PositionInfo positionInfo)
    {
        _info = positionInfo;
        InitializeComponent();
        InfoText.Text = info;
        Loaded += TipsWindow_Loaded;
    }

    private void TipsWindow_Loaded(object? sender, RoutedEventArgs e)
    {
        // Unsubscribe so that positioning runs only once.
        Loaded -= TipsWindow_Loaded;
        Log.Info($"Screen {_info.Screen.Bounds.Width}x{_info.Screen.Bounds.Height} {_info.Screen.Scaling}");

        // Forces layout so that Bounds holds the measured size before it is scaled.
        UpdateLayout();
        var width = Bounds.Width * _info.Screen.Scaling;
        var height = Bounds.Height * _info.Screen.Scaling;

        // For example, with scaling 2, screen right edge 1920, scaled width 600 and offset 10, X
        // is 1920 - 600 - 20 = 1300.
        var positionX = _info.IsRight
            ? _info.Screen.Bounds.Right - width - _info.OffsetX * _info.Screen.Scaling
            : _info.Screen.Bounds.X + _info.OffsetX * _info.Screen.Scaling;

        // For example, with screen Y 0, screen height 1080 and scaled height 400, Y is 340.
        var positionY = _info.Screen.Bounds.Y + (_info.Screen.Bounds.Height - height) / 2;

        Position = new PixelPoint((int)positionX, (int)positionY);
    }

    private void RootLayout_OnUpdateClientSize(Size size)
    {
        // Applies the root layout's reported size as both the client size and the explicit width
        // and height.
        ClientSize = size;
        Width = size.Width;
        Height = size.Height;
    }

    private void OkButton_OnClick(object? sender, RoutedEventArgs e)
    {
        Close();
    }
}
