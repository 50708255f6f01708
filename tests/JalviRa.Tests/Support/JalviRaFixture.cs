using System.Net;
using System.Security.Cryptography.X509Certificates;
using Avalonia;
using JalviRa.Apis;
using JalviRa.Framework.Ioc;
using JalviRa.Hosts;
using JalviRa.Hosts.Ai;
using JalviRa.Hosts.Mqtt;
using JalviRa.Hosts.ServiceAssistant;
using JalviRa.Hosts.Udi;
using JalviRa.Hosts.Web;
using JalviRa.Startup;
using Sytazo.AppHosting.Extensions.DependencyInjection;

namespace JalviRa.Tests.Support;

/// <summary>
/// The collection every test of 001 joins: Esb's services are process-wide, so they are built once, by
/// <see cref="JalviRaFixture"/>.
/// </summary>
[CollectionDefinition(Name)]
public sealed class JalviRaCollection : ICollectionFixture<JalviRaFixture>
{
    public const string Name = "JalviRa";
}

/// <summary>
/// The program's surroundings for the tests: a temporary home (so the .coin files and logs go there), the stand-in hosts
/// on free loopback ports with the environment pointing at them, the machine's board folders set aside, and the container
/// built as Program.BuildAvaloniaApp builds it.
/// </summary>
public sealed class JalviRaFixture : IAsyncLifetime
{
    private X509Certificate2? _trustedCa;

    /// <summary>
    /// HOME for the tests; XDG_DATA_HOME is its .local/share and XDG_CONFIG_HOME its .config.
    /// </summary>
    public string Home { get; } = Directory.CreateTempSubdirectory("jalvira-tests-").FullName;

    /// <summary>
    /// The machine's board folders (<see cref="DeviceFolder.Paths"/>, which a run of stubs/run.sh lays out) are renamed
    /// with this for the run.
    /// </summary>
    private const string AsideSuffix = ".jalvira-tests-aside";

    public StandInHosts Hosts { get; private set; } = null!;

    public UdiHost Udi => Hosts.Get<UdiHost>();

    public WebServicesHost Web => Hosts.Get<WebServicesHost>();

    public ServiceAssistantHost ServiceAssistant => Hosts.Get<ServiceAssistantHost>();

    public AiDeviceHost Ai => Hosts.Get<AiDeviceHost>();

    public MqttBroker Mqtt => Hosts.Get<MqttBroker>();

    /// <summary>
    /// The program's configuration file, where Esb keeps it.
    /// </summary>
    public string ConfigsFile => Path.Combine(Esb.Path.ApplicationDataFolder, "Data", "Configs.coin");

    public async Task InitializeAsync()
    {
        // .NET answers "" for a special folder that does not exist.
        foreach (var (variable, folder) in new[] { ("XDG_DATA_HOME", ".local/share"), ("XDG_CONFIG_HOME", ".config") })
        {
            Environment.SetEnvironmentVariable(variable, Directory.CreateDirectory(Path.Combine(Home, folder)).FullName);
        }
        Directory.CreateDirectory(Path.Combine(Home, "Desktop"));
        Environment.SetEnvironmentVariable("HOME", Home);

        Hosts = await StandInHosts.StartAsync([
            new UdiHost(0),
            new WebServicesHost(0, Path.Combine(Home, "ca-bundle.pem")),
            new ServiceAssistantHost(0),
            new AiDeviceHost(0),
            new MqttBroker(0, 0),
        ]);
        Environment.SetEnvironmentVariable("UDI_URL", Udi.Address.ToString());
        Environment.SetEnvironmentVariable("AI_SERVICE_URL", Ai.Address!.ToString());
        Environment.SetEnvironmentVariable("HTTP_PROXY", Web.ProxyAddress.ToString());
        Environment.SetEnvironmentVariable("HTTPS_PROXY", Web.ProxyAddress.ToString());
        Environment.SetEnvironmentVariable("NO_PROXY", "127.0.0.1,localhost");
        Environment.SetEnvironmentVariable("SSL_CERT_FILE", Web.CaBundleFile);
        // An HttpClient of an earlier test may have read the environment already.
        HttpClient.DefaultProxy = new WebProxy(Web.ProxyAddress, BypassOnLocal: true);
        // SSL_CERT_FILE is read once per process: trust the stand-in CA through the user's root store instead.
        _trustedCa = X509CertificateLoader.LoadCertificateFromFile(Web.CaFile);
        using (var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
        {
            store.Open(OpenFlags.ReadWrite);
            store.Add(_trustedCa);
        }

        foreach (var folder in DeviceFolder.Paths.Where(Directory.Exists))
        {
            Directory.Move(folder, folder + AsideSuffix);
        }

        // As Program.BuildAvaloniaApp's UseContainer block.
        AppBuilder.Configure<TestApp>().UseContainer(options =>
        {
            options.AddContainerManager();
            options.AddStaticServices()
                    .AddAppLifeTimeServices();
        });

        // The broker the MQTT registration connects to (the key run.sh sets), before anything reads the file.
        Directory.CreateDirectory(Path.GetDirectoryName(ConfigsFile)!);
        await File.WriteAllTextAsync(ConfigsFile, $"Debug.MqttBrokerEndPoint\n127.0.0.1:{Mqtt.Port}\n>\n");
    }

    public async Task DisposeAsync()
    {
        if (_trustedCa is not null)
        {
            using var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Remove(_trustedCa);
        }
        await Hosts.DisposeAsync();
        Directory.Delete(Home, true);
        foreach (var folder in DeviceFolder.Paths.Where(f => Directory.Exists(f + AsideSuffix)))
        {
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            Directory.Move(folder + AsideSuffix, folder);
        }
    }
}
