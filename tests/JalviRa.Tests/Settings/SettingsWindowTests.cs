using System.Text.Json.Nodes;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using JalviRa.Apis.Services.SeewoAI;
using JalviRa.CommandLines;
using JalviRa.Tests.Support;
using JalviRa.Tests.Web;
using JalviRa.UI.Settings.Views;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using static JalviRa.Tests.Settings.SettingsTestHelpers;

namespace JalviRa.Tests.Settings;

/// <summary>
/// Opening the settings, and the tab rules that the edition and the device decide.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class SettingsWindowTests(JalviRaFixture fixture)
{
    [AvaloniaFact]
    public void OpensOnTheDesktopPageWithTheTabsOfTheEditionAndDevice()
    {
        // The AI tab follows the computing device (or KindLink) the AI service reports.
        var seewoAI = Container.Current.EnsureGet<ISeewoAIService>();

        var window = SettingsWindow.ShowSettings(Screen(), SettingPage.Desktop);
        try
        {
            Assert.Same(window.FindControl<TabItem>("DesktopTab"), window.FindControl<TabControl>("SettingTabControl")!.SelectedItem);
            // Network and system upgrade are Windows pages; the desktop page needs the Linux launcher installed.
            Assert.False(Tab(window, "NetworkTabItem").IsVisible);
            Assert.False(Tab(window, "SystemUpgradeTabItem").IsVisible);
            Assert.Equal(Directory.Exists("/usr/local/share/LightAppRendersResources/seewoLinux-lightapp-launcher"),
                Tab(window, "DesktopTab").IsVisible);
            // The stand-in device is no Gen7 board.
            Assert.True(Tab(window, "SideBarTab").IsVisible);
            Assert.Equal(seewoAI.CCSAgentInfo is not null || seewoAI.GetHasKindLink(), Tab(window, "AIActivateTabItem").IsVisible);
            Assert.Equal(ClientEdition.Current.FeatureSwitches.ShowAboutSettingsTab, Tab(window, "AboutTabItem").IsVisible);
        }
        finally
        {
            window.Close();
        }
    }

    /// <summary>
    /// The advanced tab shows once EASS answers, and its switch sets EASS on and off.
    /// </summary>
    [AvaloniaFact]
    public async Task ShowsAdvancedSettingsWhenEassIsInstalledAndItsSwitchSetsEass()
    {
        await StandInControl.SendAsync(HttpMethod.Post, fixture.Udi.Address, "/standin/push/v1/eass/enable", new JsonObject { ["enable"] = true });

        var window = SettingsWindow.ShowSettings(Screen(), null);
        try
        {
            var advanced = Tab(window, "AdvancedTabItem");
            await WaitUntil(() => advanced.IsVisible);
            advanced.IsSelected = true;
            ToggleSwitch? toggle = null;
            await WaitUntil(() => (toggle = ((Control)advanced.Content!).FindDescendantOfType<ToggleSwitch>()) is { IsChecked: true });

            toggle!.IsChecked = false;

            await WaitUntil(async () => (await StandInControl.SendAsync(HttpMethod.Get, fixture.Udi.Address, "/v1/eass/enable"))?["enable"]?.GetValue<bool>() == false);
        }
        finally
        {
            window.Close();
        }
    }

    private static TabItem Tab(Window window, string name) => window.FindControl<TabItem>(name)!;
}
