using dotnetCampus.Ipc.IpcRouteds.DirectRouteds;
using JalviRa.Tests.Sidebar;
using JalviRa.Tests.Support;

namespace JalviRa.Tests.Ai;

/// <summary>
/// Job 35: the screen-perception tool tells the side bar over IPC to hide its handles; a message older than five
/// seconds is stale. The handles are X11 windows (headless windows can't be them), so this runs the program itself.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class ScreenPerceptionTests
{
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
            tool.IpcProvider.Dispose();
        }
    }
}
