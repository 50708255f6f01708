using System.Text.Json.Nodes;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using dotnetCampus.Ipc.IpcRouteds.DirectRouteds;
using JalviRa.Apis.Services.Account;
using JalviRa.Apis.Services.Apps.MiniApps;
using JalviRa.Apis.Services.Apps.StartupProcessor;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Tests.Settings;
using JalviRa.Tests.Sidebar;
using JalviRa.Tests.Support;
using JalviRa.Tests.Web;
using JalviRa.UI.SideBars.Views.Dialogs;
using Sytazo.AppHosting.Extensions.DependencyInjection;

namespace JalviRa.Tests.Ai;

/// <summary>
/// The screen-perception tool tells the side bar over IPC to hide its handles; a message older than five
/// seconds is stale. The handles are X11 windows (headless windows can't be them), so this runs the program itself.
/// Its tile starts it only for an account or device with AI activation.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class ScreenPerceptionTests(JalviRaFixture fixture)
{
    [AvaloniaFact]
    public async Task ATapOnTheToolOfAnAccountWithoutActivationShowsTheTipAndStartsNothing()
    {
        var token = (await StandInControl.SendAsync(HttpMethod.Post, fixture.Web.ProxyAddress, "/_control/tokens",
            new JsonObject { ["uid"] = "10004", ["nickname"] = "Teacher Gao", ["phone"] = "13800001234" }))!["token"]!.GetValue<string>();
        Assert.True(await Container.Current.EnsureGet<IAccountService>().UpdateUserInfo(token));
        // As App starts it.
        Container.Current.EnsureGet<IAppStartupProcessor>().Initialize();
        // The tool's command only creates this marker file, so the file existing afterwards would
        // mean the tool was started.
        var started = Path.Combine(fixture.Home, "screen-perception-started");
        var tool = new LocalExecutableMiniAppInfo
        {
            // AppStartupProcessor.ScreenPerceptionToolKey.
            Id = "com.sytazo.velsatec.easiscreenperceptionminiapp", Name = "screenperception", DisplayName = "AI teaching",
            IsNeedAuth = true, ExecutablePath = "/bin/sh", Arguments = $"-c 'touch {started}'",
        };

        TipsWindow? tip = null;
        // The class handler catches the tip as it opens. Disposing it once OpenAsync returns keeps
        // windows opened later from being caught.
        using (Window.WindowOpenedEvent.AddClassHandler<TipsWindow>((window, _) => tip = window))
        {
            await tool.OpenAsync(new MiniAppInfoOpeningContext { Alignment = SideBarAlignment.Right, Screen = SettingsTestHelpers.Screen() });
        }

        Assert.NotNull(tip);
        Assert.Equal("该账号 138****1234 未激活 AI识别 权限", tip.FindControl<TextBlock>("InfoText")!.Text);
        tip.Close();
        // Gives a wrongly started command time to create the marker before its absence is checked.
        await Task.Delay(1000);
        Assert.False(File.Exists(started));
    }

    [Fact]
    public async Task AStaleHiddenSidebarMessageIsIgnoredAndAFreshOneHidesTheHandles()
    {
        await using var program = await ProgramOnDisplay.StartAsync();
        await ProgramOnDisplay.WaitUntilAsync(async () => (await program.WindowsAsync("SideToggle")) is { Count: > 0 } handles
            && handles.All(h => h.IsViewable), "the handles did not show");

        var tool = new JsonIpcDirectRoutedProvider();
        try
        {
            // The pipe by its path: the program's pipes are in its own temporary folder.
            var sidebar = await tool
                .GetAndConnectClientAsync(Path.Combine(program.Home, "tmp", "CoreFxPipe_Sidebar_ScreenPerception_IPC_Pipe"))
                .WaitAsync(TimeSpan.FromSeconds(30));
            var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            // Six seconds old, which is past the five-second limit, so the handles must stay
            // shown. This message goes as an object and the fresh one below as a JSON string, so
            // both message names get sent.
            await sidebar.NotifyAsync("EasiScreenPerceptionMessage", new { messageId = "HiddenSidebar", timestamp = now - 6000 });
            await Task.Delay(1500);
            Assert.All(await program.WindowsAsync("SideToggle"), h => Assert.True(h.IsViewable));

            await sidebar.NotifyAsync("EasiScreenPerceptionStringMessage",
                $$"""{"messageId":"HiddenSidebar","timestamp":{{DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()}}}""");
            await ProgramOnDisplay.WaitUntilAsync(async () => (await program.WindowsAsync("SideToggle")) is { Count: > 0 } handles
                && handles.All(h => !h.IsViewable), "a fresh HiddenSidebar message left a handle shown", 10);
        }
        finally
        {
            // Disposed in finally so the provider goes even when an assertion fails.
            tool.IpcProvider.Dispose();
        }
    }
}
