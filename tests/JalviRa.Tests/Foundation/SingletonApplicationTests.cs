using System.Diagnostics;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using JalviRa.Tests.Support;
using JalviRa.UI.Settings.Views;
using Sytazo.AppHosting.Extensions.SingletonApplication;

namespace JalviRa.Tests.Foundation;

/// <summary>
/// A second launch of JalviRa hands its command line to the running one.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class SingletonApplicationTests
{
    /// <summary>
    /// The id Program.BuildAvaloniaApp runs the program under.
    /// </summary>
    private const string SingletonId = "com.seewo.jalvira.singleton.v1.0";

    [AvaloniaFact]
    public async Task ASecondLaunchOpensSettingsInTheRunningInstance()
    {
        Assert.False(Mutex.TryOpenExisting(
            $@"Global\{SingletonId}.{Environment.UserName}.{Environment.GetEnvironmentVariable("DISPLAY")}", out _), "a JalviRa of this user runs");
        var app = new App();
        // This process is the running instance, as Program makes it.
        AppBuilder.Configure<TestApp>()
            .UseSingletonApplication<ISingletonApplication>(new(SingletonId) { ActivateMainWindow = false }, () => app);

        using var second = Process.Start("dotnet",
            [Path.Combine(AppContext.BaseDirectory, "JalviRa.dll"), "-ActionType", "OpenSetting", "-SettingPage", "Desktop"]);
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(60));
        try
        {
            await second.WaitForExitAsync(timeout.Token);
        }
        finally
        {
            // A second launch that did not find the first one runs on as a whole program.
            if (!second.HasExited) second.Kill(true);
        }
        Assert.Equal(0, second.ExitCode);
        while (SettingsWindow.Instance is null)
        {
            await Task.Delay(50, timeout.Token);
        }

        Assert.True(SettingsWindow.Instance.FindControl<TabItem>("DesktopTab")!.IsSelected);
        SettingsWindow.Instance.Close();
    }
}
