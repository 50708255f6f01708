using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using JalviRa.Apis;
using JalviRa.Apis.Services.EasiObservation;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Framework.Ioc;
using JalviRa.Startup;
using JalviRa.Tests.Support;
using JalviRa.UI.SideBars.ViewModels;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using Sytazo.Configurations;
using Sytazo.Configurations.Core;

namespace JalviRa.Tests.Foundation;

/// <summary>
/// The container as Program builds it (Esb, ServiceCollectionStartup, the window containers of SideBarStartup) and
/// the configuration file behind Esb.AppConfigurator.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class ContainerTests(JalviRaFixture fixture)
{
    [AvaloniaFact]
    public void ServicesAreSharedByEsbTheContainerAndEveryWindowContainer()
    {
        var manager = Container.Current.EnsureGet<ContainerManager>();
        var window = new Window();
        var windowContainer = manager.CreateChildContainer(s => s.AddWindowServices(window));
        var otherWindowContainer = manager.CreateChildContainer(s => s.AddWindowServices(new Window()));

        // Esb builds its own provider before the lifetime services are added.
        Assert.Same(Esb.AppConfigurator, Container.Current.EnsureGet<IAppConfigurator>());
        Assert.Same(Esb.AppConfigurator, windowContainer.EnsureGet<IAppConfigurator>());
        Assert.Same(Container.Current.EnsureGet<ISideBarService>(), windowContainer.EnsureGet<ISideBarService>());
        Assert.Same(windowContainer.EnsureGet<ISideBarService>(), otherWindowContainer.EnsureGet<ISideBarService>());
        // What AddWindowServices registers belongs to its window.
        Assert.Same(window, windowContainer.EnsureGet<TopLevel>());
        Assert.NotSame(window, otherWindowContainer.EnsureGet<TopLevel>());
        Assert.Null(Container.Current.Get<TopLevel>());
    }

    [Fact]
    public void AMainConfigurationValueIsReadBackAfterReloadingTheFile()
    {
        Esb.AppConfigurator.Of<MainConfiguration>().ShowBacklightVolume = false;

        var reloaded = ConfigurationFactory.FromFile(fixture.ConfigsFile).CreateAppConfigurator();
        Assert.False(reloaded.Of<MainConfiguration>().ShowBacklightVolume);
        // Saving one section keeps the others: the broker written before the start is still there.
        Assert.Equal($"127.0.0.1:{fixture.Mqtt.Port}", reloaded.Of<DebugConfiguration>().MqttBrokerEndPoint);
        Esb.AppConfigurator.Of<MainConfiguration>().ShowBacklightVolume = true;
    }
}
