/*
 * Advanced settings page that creates its own view model as the data context and, whenever OnEnter
 * is called, reloads the Eass enabled status into it.
 */
using JalviRa.UI.Settings.ViewModels;
using JalviRa.Utils;
using Avalonia.Controls;
using Avalonia.Threading;

namespace JalviRa.UI.Settings.Views.Pages;

public partial class AdvancedPage : UserControl, IPageWithSwitchSensitive
{
    private AdvancedSettingsViewModel ViewModel { get; }

    public AdvancedPage()
    {
        ViewModel = new AdvancedSettingsViewModel();
        DataContext = ViewModel;
        InitializeComponent();
    }

    public void OnEnter()
    {
        // The status arrives in a continuation that may run off the UI thread, so the view model
        // update is posted to the UI dispatcher.
        EassUtils.GetEassEnableStatus().Then(isEnabled =>
            Dispatcher.UIThread.InvokeAsync(() => ViewModel.IsEassEnabled = isEnabled)
        );
    }

    public void OnLeave()
    {
    }
}
