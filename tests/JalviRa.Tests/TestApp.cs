using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Headless;
using Avalonia.Themes.Fluent;
using Sytazo.GurnetUi;

[assembly: AvaloniaTestApplication(typeof(JalviRa.Tests.TestAppBuilder))]
// The tests share process-wide state (the DI container, environment variables, loopback ports): one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalviRa.Tests;

public static class TestAppBuilder
{
    public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<TestApp>()
        .UseHeadless(new AvaloniaHeadlessPlatformOptions());
}

/// <summary>
/// The application of the headless tests, with the themes of 001's App.axaml.
/// </summary>
public class TestApp : Application
{
    /// <summary>
    /// The desktop lifetime the program starts with (its main window is where the settings find the main view model);
    /// it can only be set before the application's setup completes.
    /// </summary>
    public override void RegisterServices()
    {
        ApplicationLifetime = new ClassicDesktopStyleApplicationLifetime { ShutdownMode = Avalonia.Controls.ShutdownMode.OnExplicitShutdown };
        base.RegisterServices();
    }

    public override void Initialize()
    {
        Styles.Add(new FluentTheme());
        Styles.Add(new GurnetUiTheme());
    }
}
