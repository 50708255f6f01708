/*
 * Shows the app's display-mode settings and applies changes to them: simple or general layout on
 * the main window's view model, the side bar, and the floating compass ball. On load each control
 * is filled from that state, and each change handler writes the user's new choice back to the same
 * source.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using JalviRa.Apis;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.UI.SideBars.ViewModels;

namespace JalviRa.UI.Settings.Abroad.Pages;

public partial class DisplayModePage : UserControl
{
    public DisplayModePage()
    {
        InitializeComponent();
    }

    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);

        // If the main window or its view model isn't available, the radio buttons keep their
        // markup defaults.
        if (Esb.App?.MainWindow?.DataContext is MainViewModel viewModel)
        {
            GeneralRadioButton.IsChecked = !viewModel.SimpleMode.IsSimpleMode;
            SimpleRadioButton.IsChecked = viewModel.SimpleMode.IsSimpleMode;
        }

        // The handler is detached while IsChecked is set from configuration, so loading doesn't
        // show or hide windows or rewrite the setting. Detaching first also keeps repeated loads
        // from subscribing twice.
        SideBarToggleSwitch.IsCheckedChanged -= SideBarToggleSwitchOnIsCheckedChanged;
        SideBarToggleSwitch.IsChecked = Esb.AppConfigurator.Of<MainConfiguration>().SideBarEnabled;
        SideBarToggleSwitch.IsCheckedChanged += SideBarToggleSwitchOnIsCheckedChanged;

        FloatCompassToggleSwitch.IsCheckedChanged -= FloatCompassToggleSwitch_OnIsCheckedChanged;
        FloatCompassToggleSwitch.IsChecked = NorverexFloatBallHelper.GetIsFloatBallShowing();
        FloatCompassToggleSwitch.IsCheckedChanged += FloatCompassToggleSwitch_OnIsCheckedChanged;
    }

    private void SimpleRadioButton_OnIsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        if (Esb.App?.MainWindow?.DataContext is MainViewModel viewModel)
        {
            // An indeterminate (null) state counts as general mode.
            viewModel.SimpleMode.SetIsSimpleMode(SimpleRadioButton.IsChecked is true);
        }
    }

    private void SideBarToggleSwitchOnIsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        if (SideBarToggleSwitch.IsChecked is true)
        {
            Container.Current.EnsureGet<ISideBarService>().ShowSideToggleWindows();
            // Saving the flag lets the next OnLoaded restore the switch from configuration.
            Esb.AppConfigurator.Of<MainConfiguration>().SideBarEnabled = true;
        }
        else
        {
            Container.Current.EnsureGet<ISideBarService>().HideSideToggleWindows();
            Esb.AppConfigurator.Of<MainConfiguration>().SideBarEnabled = false;
        }
    }

    private void FloatCompassToggleSwitch_OnIsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        // UcmConfiguration writes only on Windows: elsewhere the switch changes nothing, as on BottomBarPage.
        if (!OperatingSystem.IsWindows())
        {
            return;
        }

        // A null state falls to the hide branch.
        if (FloatCompassToggleSwitch.IsChecked is true)
        {
            NorverexFloatBallHelper.ShowFloatBall();
        }
        else
        {
            NorverexFloatBallHelper.HideFloatBall();
        }
    }
}
