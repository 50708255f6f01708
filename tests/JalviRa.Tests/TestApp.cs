using Avalonia;
using Avalonia.Headless;

[assembly: AvaloniaTestApplication(typeof(JalviRa.Tests.TestAppBuilder))]
// The tests share process-wide state (the DI container, environment variables, loopback ports): one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalviRa.Tests;

public static class TestAppBuilder
{
    public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<Application>()
        .UseHeadless(new AvaloniaHeadlessPlatformOptions());
}
