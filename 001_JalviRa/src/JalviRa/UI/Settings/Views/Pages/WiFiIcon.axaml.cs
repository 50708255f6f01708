/*
 * An Image control that adds one integer styled property, SignalQuality, which defaults to zero.
 */
using System.Net.NetworkInformation;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Styling;
using Avalonia.Media.Imaging;

namespace JalviRa.UI.Settings.Views.Pages;

public class WiFiIcon : Avalonia.Controls.Image
{
    /// <summary>
    /// As a styled property, its value can come from styles or bindings as well as from the wrapper
    /// below.
    /// </summary>
    public static readonly StyledProperty<int> SignalQualityProperty = AvaloniaProperty.Register<WiFiIcon, int>(
        nameof(SignalQuality), 0);

    public int SignalQuality
    {
        get => GetValue(SignalQualityProperty);
        set => SetValue(SignalQualityProperty, value);
    }
}
