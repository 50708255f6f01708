/*
 * Singleton that reads the account-trial flag from a configuration file under the roaming
 * application data folder. The static initializer builds it once. If the file is missing at that
 * moment, no configurator is created and IsAccountTrialEnabled reports false from then on, even if
 * the file appears later.
 */
using System;
using System.IO;
using Sytazo.Configurations;
using Sytazo.Configurations.Core;

namespace JalviRa.Apis.Services.EasiScreenPerception;

internal class ScreenPerceptionConfigurator
{
    public static ScreenPerceptionConfigurator Instance { get; } = new();

    private readonly IAppConfigurator? _appConfigurator;

    private ScreenPerceptionConfigurator()
    {
        var easiScreenPerceptionConfiguratorPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "Contoso", "EasiScreenPerception", "Configs.coin"
        );

        if (File.Exists(easiScreenPerceptionConfiguratorPath))
        {
            _appConfigurator = ConfigurationFactory.FromFile(easiScreenPerceptionConfiguratorPath).CreateAppConfigurator();
        }
    }

    /// <summary>
    /// False both when no file was loaded and when the loaded file lacks the key.
    /// </summary>
    public bool IsAccountTrialEnabled => _appConfigurator?.Of<ActivationConfiguration>().IsAccountTrialEnabled ?? false;
}
