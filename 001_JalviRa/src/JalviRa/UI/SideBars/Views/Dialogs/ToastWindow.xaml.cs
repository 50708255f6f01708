/*
 * Toast window showing a tip with a blue or orange marker; once loaded it places itself near the
 * bottom centre of a screen and closes after three seconds.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Platform;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.UI.Utils;

namespace JalviRa.UI.SideBars.Views.Dialogs;

public partial class ToastWindow : Window
{
    /// <summary>
    /// Reserved for the XAML runtime loader; the error flag on Obsolete makes any direct call fail
    /// to compile.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("For XAML runtime loader only", true)]
    public ToastWindow()
    {
        //Do nothing. For xaml runtime loader only.
    }

    /// <summary>
    /// Null means the screen is looked up from the window itself when it loads.
    /// </summary>
    private readonly Screen? _screen;

    public ToastWindow(string tip, TipColor color = TipColor.Blue, Screen? screen = null)
    {
        _screen = screen;
        // Must run first, because it creates TipPath and TipTextBlock, which are used just below.
        InitializeComponent();
        SetTipPathColor(color);
        TipTextBlock.Text = tip;

        Loaded += OnLoaded;
    }

    private void SetTipPathColor(TipColor color)
    {
        TipPath.Fill = color switch
        {
            TipColor.Blue => new SolidColorBrush(new Color(255, 29, 112, 242)),
            TipColor.Orange => new SolidColorBrush(new Color(255, 255, 118, 38)),
            _ => throw new ArgumentOutOfRangeException(nameof(color), color, null)
        };
    }

    private async void OnLoaded(object? sender, RoutedEventArgs e)
    {
        try
        {
            RootLayout.UpdateScaledLayout();

            var screen = _screen ?? this.SafeGetScreen();
            // Offsets scale with screen height against 1080: on a 2160-high screen dpiScale is 2,
            // so a DesignHeight of 60 puts the top 60*2 + 44*2 = 208 pixels above the bottom edge.
            var dpiScale = screen.Bounds.Height * 1.0d / 1080;
            var x = screen.Bounds.X + (screen.Bounds.Width - Width) / 2;
            var y = screen.Bounds.Y + screen.Bounds.Height - RootLayout.DesignHeight * dpiScale - ((RootLayout.DesignHeight - 16.0d) * dpiScale);
            Position = new PixelPoint((int)Math.Round(x), (int)Math.Round(y));

            await Task.Delay(3000);
            Close();
        }
        catch (Exception exception)
        {
            // Errors are logged here because this async void handler has no caller to receive
            // them.
            Log.Error("[ToastWindow] OnLoaded error", exception);
        }
    }

    private void RootLayout_OnUpdateClientSize(Size size)
    {
        ClientSize = size;
        Width = size.Width;
        Height = size.Height;
    }
}
