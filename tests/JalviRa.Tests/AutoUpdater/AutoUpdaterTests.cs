using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using JalviRa.Hosts;
using JalviRa.Hosts.Udi;
using Sytazo.AutoUpdater.Models;
using Updater = Sytazo.AutoUpdater.AutoUpdater;

namespace JalviRa.Tests.AutoUpdater;

/// <summary>
/// 002's OTA update (its Linux part) through the UDI stand-in on loopback.
/// </summary>
public class AutoUpdaterTests
{
    /// <summary>
    /// The device's OTA catalogue: Notes has an update, Clock is current, Broken names its new version as a number,
    /// which is not what UpdateInfo reads.
    /// </summary>
    private static HostContext Device() => new(JsonNode.Parse("""
        {
          "ota": {
            "Notes": { "version": "5.1.0", "newVersion": "5.2.0", "downloadUrl": "https://update.example/notes", "fileSize": 2048 },
            "Clock": { "version": "1.0.0", "newVersion": "1.0.0" },
            "Broken": { "version": "1.0.0", "newVersion": 2 }
          }
        }
        """)!.AsObject());

    private static async Task<StandInHosts> StartUdiAsync(int port = 0)
    {
        var hosts = await StandInHosts.StartAsync([new UdiHost(port)], Device());
        Environment.SetEnvironmentVariable("UDI_URL", hosts.Get<UdiHost>().Address.ToString());
        return hosts;
    }

    [Fact]
    public async Task ChecksDownloadsAndInstallsAnUpdate()
    {
        await using var hosts = await StartUdiAsync();
        var updater = new Updater("token");
        var progress = new ConcurrentQueue<ProgressData>();
        updater.ProgressChanged += (_, data) => progress.Enqueue(data);

        var check = await updater.CheckHasUpdateAsync("Notes", "key");
        Assert.Equal((GeneralState.Success, true, "5.2.0"), (check.State, check.HasUpdate, check.NewVersion));
        var download = await updater.DownloadAsync("Notes", "key");
        Assert.Equal((GeneralState.Success, "5.2.0", "2048"), (download.State, download.NewVersion, download.FileSize));
        // The downloaded file has the catalogue's fileSize of 2048 bytes, while the result reports
        // that size as the string "2048".
        Assert.Equal(2048, new FileInfo(download.LocalFilePath).Length);
        var install = await updater.InstallAsync("Notes", "key");
        Assert.Equal((GeneralState.Success, "5.2.0"), (install.State, install.NewVersion));
        Assert.Equal(new ProgressData { Progress = 100, State = ProgressState.Completed }, progress.Last());

        var current = await updater.CheckHasUpdateAsync("Clock", "key");
        // Clock's version equals its newVersion, so no update is reported.
        Assert.Equal((GeneralState.Success, false), (current.State, current.HasUpdate));
    }

    /// <summary>
    /// A check that timed out (the daemon was not up yet) must not keep later checks of that app from asking again.
    /// </summary>
    [Fact]
    public async Task ChecksAgainAfterATimeout()
    {
        // Binding to port 0 gets a free port. Stopping the listener leaves nothing there, so the
        // first check can only time out.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Environment.SetEnvironmentVariable("UDI_URL", $"http://127.0.0.1:{port}");
        var updater = new Updater("token");

        var missed = await updater.CheckHasUpdateAsync("Notes", "key", TimeSpan.FromMilliseconds(300));
        Assert.Equal(GeneralState.Timeout, missed.State);

        await using var hosts = await StartUdiAsync(port);
        // Same app as the timed-out check: success here shows the timeout was not kept for Notes.
        var check = await updater.CheckHasUpdateAsync("Notes", "key", TimeSpan.FromSeconds(10));
        Assert.Equal((GeneralState.Success, true), (check.State, check.HasUpdate));
    }

    [Fact]
    public async Task FailsOnAnAnswerThatDoesNotParse()
    {
        await using var hosts = await StartUdiAsync();

        var check = await new Updater("token").CheckHasUpdateAsync("Broken", "key", TimeSpan.FromSeconds(10));

        Assert.Equal(GeneralState.Failed, check.State);
        // Broken's newVersion is the number 2 rather than a string, so reading the answer fails
        // and the message starts with DeserializeData.
        Assert.StartsWith("DeserializeData", check.Message);
    }
}
