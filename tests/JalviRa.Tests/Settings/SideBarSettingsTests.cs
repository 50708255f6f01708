using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Headless.XUnit;
using JalviRa.Apis;
using JalviRa.Apis.Services.Apps.MiniApps.Configs;
using JalviRa.Framework.Ioc;
using JalviRa.Startup;
using JalviRa.Tests.Support;
using JalviRa.UI;
using JalviRa.UI.Settings.ViewModels;
using JalviRa.UI.Settings.Views.Pages;
using JalviRa.UI.SideBars.ViewModels;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using static JalviRa.Tests.Settings.SettingsTestHelpers;

namespace JalviRa.Tests.Settings;

/// <summary>
/// The side-bar page of the settings over the main window's view model, joined as the program joins them
/// (SideBarStartup's window container, the desktop lifetime's main window).
/// </summary>
[Collection(JalviRaCollection.Name)]
public class SideBarSettingsTests
{
    /// <summary>
    /// The device's tool folder (MiniAppsConstValues.MiniAppConfigDirectory) gets this many more tools, so that more
    /// tools are offered than the page lets one add.
    /// </summary>
    private const int ExtraTools = 24;

    [AvaloniaFact]
    public async Task SavesAChangedToolOrderAndRefusesA25thTool()
    {
        var tools = AddTools();
        var lifetime = (IClassicDesktopStyleApplicationLifetime)Application.Current!.ApplicationLifetime!;
        var mainWindow = new MainWindow();
        var mainViewModel = Container.Current.EnsureGet<ContainerManager>()
            .CreateChildContainer(s => s.AddWindowServices(mainWindow)).EnsureGet<MainViewModel>();
        mainWindow.DataContext = mainViewModel;
        lifetime.MainWindow = mainWindow;
        var configProvider = Container.Current.EnsureGet<IMiniAppConfigProvider>();
        var savedConfig = configProvider.GetCurrentMiniAppsConfig();
        // Two tools the page offers are the added ones.
        var offeredIds = (await SideBarSettingsViewModel.GetMiniAppItems(mainViewModel)).Select(x => x.AppKey).ToList();
        var (first, second) = (offeredIds[0], offeredIds[1]);
        var page = default(SideBarPage);
        try
        {
            configProvider.UpdateMiniAppsConfig([first, second]);
            page = new SideBarPage();
            await WaitUntil(() => page.DataContext is SideBarSettingsViewModel);
            var viewModel = (SideBarSettingsViewModel)page.DataContext!;
            // The page follows the tool list as the mini-app manager passes the change on.
            await WaitUntil(() => viewModel.MiniAppItems.Select(x => x.AppKey).SequenceEqual([first, second]));

            // A drag that ends with the first tool behind the second.
            viewModel.MiniAppItems.Move(0, 1);
            viewModel.RaiseMiniAppItems();
            Assert.Equal([second, first], configProvider.GetCurrentMiniAppsConfig()!.Value.ToArray());

            // The add tiles enable tools (Enable) up to 24; the 25th is switched off again.
            var offered = viewModel.AllMiniAppItems.Where(x => !x.IsEnabled).ToList();
            offered.Take(22).ToList().ForEach(x => x.Enable());
            Assert.Equal(24, viewModel.MiniAppItems.Count);
            offered[22].Enable();

            Assert.False(offered[22].IsEnabled);
            Assert.Equal(24, viewModel.MiniAppItems.Count);
            Assert.Equal(viewModel.MiniAppItems.Select(x => x.AppKey), configProvider.GetCurrentMiniAppsConfig()!.Value.ToArray());
        }
        finally
        {
            page?.Dispose();
            lifetime.MainWindow = null;
            configProvider.UpdateMiniAppsConfig(savedConfig ?? []);
            tools.ForEach(File.Delete);
        }
    }

    private static List<string> AddTools()
    {
        // Tools the mini-app manager has seen: it moves a new one up the saved list and passes that list to the board,
        // whose push of it can come back after the test's own change and overwrite it.
        var configuration = Esb.AppConfigurator.Of<MiniAppsConfiguration>();
        configuration.KnownNewTools = [.. configuration.KnownNewTools, .. Enumerable.Range(1, ExtraTools).Select(i => $"test.settings.tool{i}")];
        var folder = Directory.CreateDirectory("/etc/JalviRa/MiniApps").FullName;
        return Enumerable.Range(1, ExtraTools).Select(i =>
        {
            var file = Path.Combine(folder, $"settings-test-tool-{i}.ini");
            File.WriteAllText(file, $"""
                [MiniApp]
                AppId=test.settings.tool{i}
                AppName=tool{i}
                DisplayName=Tool {i}
                ExecutablePath=/bin/true
                Priority={100 + i}
                """);
            return file;
        }).ToList();
    }
}
