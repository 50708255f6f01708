/*
 * User control whose settings button opens the settings at the DisplayMode page.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using JalviRa.CommandLines;
using JalviRa.UI.Settings;
using JalviRa.UI.Utils;

namespace JalviRa.UI.SideBars.Views.SideModules.Abroad;

public partial class AbroadTitle : UserControl
{
    public AbroadTitle()
    {
        InitializeComponent();
    }


    private void SettingsButton_Click(object sender, RoutedEventArgs e)
    {
        // Passes the screen that SafeGetScreen finds for this control, along with the page to
        // show.
        SettingHelper.OpenSetting(this.SafeGetScreen(), SettingPage.DisplayMode);
    }
}
