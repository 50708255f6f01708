using System.Diagnostics;
using System.Text.Json.Nodes;
using Avalonia.Headless.XUnit;
using JalviRa.Apis.Services.Account;
using JalviRa.Apis.Services.EasiObservation;
using JalviRa.Hosts.Observation;
using JalviRa.Tests.Sidebar;
using JalviRa.Tests.Support;
using JalviRa.Tests.Web;
using JalviRa.UI.SideBars.ViewModels.EasiObservation;
using Sytazo.AppHosting.Extensions.DependencyInjection;

namespace JalviRa.Tests.Ai;

/// <summary>
/// Classroom observation through its view model, which starts the observation server (the stand-in, laid out
/// under /opt/apps as stubs/device has it) and records over IPC with the signed-in user's token.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class EasiObservationTests(JalviRaFixture fixture)
{
    private const string AppFolder = "/opt/apps/com.brightlane.easiobservation";

    [AvaloniaFact]
    public async Task RecordsWithTheUsersTokenAndGetsTheStatisticsOfTheRecording()
    {
        using var server = LayOutServer();
        var token = (await StandInControl.SendAsync(HttpMethod.Post, fixture.Web.ProxyAddress, "/_control/tokens",
            new JsonObject { ["uid"] = "10003", ["nickname"] = "Teacher Qin" }))!["token"]!.GetValue<string>();
        Assert.True(await Container.Current.EnsureGet<IAccountService>().UpdateUserInfo(token));

        var viewModel = new EasiObservationViewModel();
        // The server shows the entry once it runs.
        await ProgramOnDisplay.WaitUntilAsync(() => EasiObservationHelper.NeedShowEasiObservation, "the entry did not show", 60);

        viewModel.Start();
        await ProgramOnDisplay.WaitUntilAsync(() => viewModel.ObservationStatus == EasiObservationStatus.Observating
                                                  || viewModel.IsStartFailed, "the recording neither started nor failed", 40);
        Assert.Equal(EasiObservationStatus.Observating, viewModel.ObservationStatus);

        await viewModel.End();
        // The statistics answer a recording of a few seconds, shorter than the server's minimum for a report.
        Assert.Equal((EasiObservationStatus.End, true, 0),
            (viewModel.ObservationStatus, viewModel.IsRecordTooShort, viewModel.ErrorCode));
    }

    /// <summary>
    /// The observation server's entry from stubs/device, pointing at the hosts program built beside the tests; its
    /// dispose stops the servers started from it, once the side bar can't start them again.
    /// </summary>
    internal static DeviceFolder LayOutServer()
    {
        var folder = new DeviceFolder(AppFolder, () =>
        {
            foreach (var server in Process.GetProcessesByName("EasiObservation"))
            {
                server.Kill();
                server.WaitForExit();
            }
            // The side bar in this process tries to start it again as it sees it end.
            Thread.Sleep(1000);
        });
        File.WriteAllText(Path.Combine(AppFolder, "files", "hosts-dll"), typeof(ObservationServerHost).Assembly.Location);
        return folder;
    }
}
