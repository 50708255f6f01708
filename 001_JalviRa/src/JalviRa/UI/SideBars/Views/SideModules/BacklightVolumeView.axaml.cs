/*
 * Side-bar panel code-behind that reports analytics events when the user drags the backlight or
 * volume slider, or toggles the mute or auto-mode button. The pressed handlers record each
 * slider's value at pointer down, and the released handlers compare it with the final value. When
 * the side bar becomes visible, the panel asks the backlight view model to refresh its auto-light
 * state.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Sytazo.Net.WebServices.EventReport.Models;
using JalviRa.Apis.Services.Foundation.FridayConfig;
using JalviRa.UI.SideBars.Views.Core;
using JalviRa.UI.Utils;

namespace JalviRa.UI.SideBars.Views.SideModules;

public partial class BacklightVolumeView : UserControl
{
    /// <summary>
    /// Slider value captured at pointer down, read back on release to measure how far the drag
    /// moved.
    /// </summary>
    private double _backlightValueOnPressed;
    private double _volumeValueOnPressed;

    public BacklightVolumeView()
    {
        InitializeComponent();

        this.WhenSideBarVisibleChanged(OnSideBarVisibleChanged);

        // Tunnel routing delivers these events here before the slider's inner parts receive them,
        // so the handlers still run if those parts mark the events handled.
        BacklightSlider.AddHandler(PointerPressedEvent, BacklightSlider_OnPointerPressed, RoutingStrategies.Tunnel);
        BacklightSlider.AddHandler(PointerReleasedEvent, BacklightSlider_OnPointerReleased, RoutingStrategies.Tunnel);

        VolumeSlider.AddHandler(PointerPressedEvent, VolumeSlider_OnPointerPressed, RoutingStrategies.Tunnel);
        VolumeSlider.AddHandler(PointerReleasedEvent, VolumeSlider_OnPointerReleased, RoutingStrategies.Tunnel);
    }

    private async void OnSideBarVisibleChanged(bool isVisible)
    {
        // Only the transition to visible triggers the refresh; hiding does nothing.
        if (isVisible)
        {
            await this.EnsureDataContext<ViewModels.BacklightVolume.BacklightVolumeViewModel>().Backlight
                .BugfixUpdateAutoLightAsync();
        }
    }

    private void BacklightSlider_OnPointerPressed(object? sender, PointerPressedEventArgs e)
    {
        _backlightValueOnPressed = ((Slider)sender!).Value;
    }

    private void BacklightSlider_OnPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        var value = ((Slider)sender!).Value;
        // Example: pressed at 40 and released at 41.5 gives a difference of 1.5, so the event
        // reports set_value 41 because the cast truncates. Released at 41 gives exactly 1, which
        // is not reported, so taps and tiny nudges are ignored.
        if (Math.Abs(value - _backlightValueOnPressed) > 1)
        {
            EventReportAction.ReportEvent("sidebar_brightness",
                new EventParamDictionary(new (string, object)[] { ("set_value", (int)value) }));
        }
    }

    private void VolumeSlider_OnPointerPressed(object? sender, PointerPressedEventArgs e)
    {
        _volumeValueOnPressed = ((Slider)sender!).Value;
    }

    private void VolumeSlider_OnPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        var value = ((Slider)sender!).Value;
        // Same more-than-one threshold and truncation as the backlight slider.
        if (Math.Abs(value - _volumeValueOnPressed) > 1)
        {
            EventReportAction.ReportEvent("sidebar_volume",
                new EventParamDictionary(new (string, object)[] { ("set_value", (int)value) }));
        }
    }

    /// <summary>
    /// One handler serves both toggles and tells them apart by sender. A null IsChecked reports the
    /// same state label as unchecked.
    /// </summary>
    private void Button_OnClick(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        if (sender == VolumeButton)
        {
            EventReportAction.ReportEvent("sidebar_mute",
                new EventParamDictionary(new (string, object)[] { ("switch_state", VolumeButton.IsChecked == true ? "开" : "关") }));
        }
        else if (sender == BacklightButton)
        {
            EventReportAction.ReportEvent("sidebar_automode",
                new EventParamDictionary(new (string, object)[] { ("switch_state", BacklightButton.IsChecked == true ? "开" : "关") }));
        }
    }
}
