using System.Reflection;

namespace JalviRa;

/// <summary>
/// The edition this build was made for, with the feature switches and properties its code reads.
/// The edition is chosen at build time by the MSBuild property ClientEdition (default Default,
/// e.g. <c>-p:ClientEdition=Norverex</c>), which the project writes into the assembly metadata.
/// </summary>
public sealed class ClientEdition
{
    private ClientEdition(ClientEditionName name)
    {
        Name = name;
        var abroad = name == ClientEditionName.Norverex;
        FeatureSwitches = new EditionFeatureSwitches
        {
            // The overseas build asks for consent before telemetry and validates the OPS device.
            UserExperiencePlanEnabled = abroad,
            NeedDetectSytazoOps = abroad,
            // The overseas build has its own settings window, handy tools and locally kept configs.
            UseCustomTitle = abroad,
            ShowHandyTools = abroad,
            UseCustomSimpleTools = abroad,
            UseLocalMiniAppConfig = abroad,
            UseLocalPinnedAppConfig = abroad,
            // The AI service in every edition: the mini-app manager of each listens to it.
            UseSeewoAI = true,
            // The domestic services: classroom observation, the all-apps tile.
            ShowEasiObservation = !abroad,
            ShowAllAppsInMiniApps = !abroad,
            // Higher education pins its default apps on the first run.
            FixDefaultApps = name == ClientEditionName.GaoJiao,
            ProvideSideBarCapability = true,
            IsMqttAvailable = true,
            ShowAboutSettingsTab = true,
        };
        Settings = new EditionSettings { IsAbroad = abroad };
    }

    /// <summary>
    /// The edition of this build.
    /// </summary>
    public static ClientEdition Current { get; } = new(Enum.Parse<ClientEditionName>(
        typeof(ClientEdition).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
            .Single(attribute => attribute.Key == nameof(ClientEdition)).Value!));

    public ClientEditionName Name { get; }

    public EditionFeatureSwitches FeatureSwitches { get; }

    public EditionProperties Properties { get; } = new();

    /// <summary>
    /// What the views bind to.
    /// </summary>
    public EditionSettings Settings { get; }

    /// <summary>
    /// The features an edition turns on; every switch is off unless the edition sets it.
    /// </summary>
    public sealed class EditionFeatureSwitches
    {
        /// <summary>
        /// Events are reported only after the user joined the user-experience plan.
        /// </summary>
        public bool UserExperiencePlanEnabled { get; init; }

        /// <summary>
        /// The overseas settings window, title and simple-mode settings page.
        /// </summary>
        public bool UseCustomTitle { get; init; }

        /// <summary>
        /// Answers the UDI service requests for mini-apps and handy tools.
        /// </summary>
        public bool ProvideSideBarCapability { get; init; }

        public bool UseSeewoAI { get; init; }

        public bool UseEasiNote5C { get; init; }

        /// <summary>
        /// The panel stays locked until the device is validated as the maker's OPS.
        /// </summary>
        public bool NeedDetectSytazoOps { get; init; }

        /// <summary>
        /// Windows app list from desktop shortcuts instead of the installed programs.
        /// </summary>
        public bool UseDesktopApps { get; init; }

        public bool ShowAllAppsInMiniApps { get; init; }

        /// <summary>
        /// Pins the default apps on the first run on a device.
        /// </summary>
        public bool FixDefaultApps { get; init; }

        public bool IsMqttAvailable { get; init; }

        public bool UseLocalMiniAppConfig { get; init; }

        public bool UseLocalPinnedAppConfig { get; init; }

        public bool ShowEasiObservation { get; init; }

        public bool ForceShowDesktopSettingsTab { get; init; }

        public bool ShowAboutSettingsTab { get; init; }

        public bool ShowHandyTools { get; init; }

        /// <summary>
        /// The OSD opens with Alt+F15 instead of Alt+F13 (Windows).
        /// </summary>
        public bool UseCustomOsd { get; init; }

        /// <summary>
        /// Simple mode comes from the saved setting only, never from the device.
        /// </summary>
        public bool UseCustomSimpleTools { get; init; }

        /// <summary>
        /// Show-desktop minimizes each window instead of the shell's ToggleDesktop (Windows).
        /// </summary>
        public bool EnumAllWindowsToMinimize { get; init; }
    }

    /// <summary>
    /// The edition's identifiers for the services it reports to.
    /// </summary>
    public sealed class EditionProperties
    {
        public string FridayUrl { get; } = "https://telemetry.example/agent/api/app/v2/report";

        public string WindowsFridayProKey { get; } = "jalvira-windows-pro";

        public string WindowsFridayDevKey { get; } = "jalvira-windows-dev";

        public string WindowsFridayTestKey { get; } = "jalvira-windows-test";

        public string LinuxFridayProKey { get; } = "jalvira-linux-pro";

        public string LinuxFridayDevKey { get; } = "jalvira-linux-dev";

        public string LinuxFridayTestKey { get; } = "jalvira-linux-test";

        public string WindowsIotAppKey { get; } = "jalvira-windows-iot";

        /// <summary>
        /// The app the observation's QR login is made for.
        /// </summary>
        public string EasiObservationAppCode { get; } = "EasiObservation";

        /// <summary>
        /// Wallpapers from the neutral supplier instead of the maker's.
        /// </summary>
        public bool ZhongXinVersion { get; }

        /// <summary>
        /// Vertical offset of the side handles in logical pixels; empty for none.
        /// </summary>
        public string SideToggleBarOffsetY { get; } = "";
    }

    public sealed class EditionSettings
    {
        public bool IsAbroad { get; init; }
    }
}
