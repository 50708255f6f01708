using System.Net;
using System.Text.Json.Nodes;
using JalviRa.Apis.Services.SystemUpdate;
using JalviRa.Tests.Support;
using Sytazo.AppHosting.Extensions.DependencyInjection;

namespace JalviRa.Tests.Web;

/// <summary>
/// The system upgrade check and download against the update stand-in.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class SystemUpdateTests(JalviRaFixture fixture)
{
    private Uri Web => fixture.Web.ProxyAddress;

    [Fact]
    public async Task FindsAnUpdateAndDownloadsIt()
    {
        // 3 × 1024 × 1024 + 5 = 3,145,733 bytes, yet the check below must report "3 MB", so the
        // five extra bytes don't show in the size text.
        var package = new byte[3 * 1024 * 1024 + 5];
        Random.Shared.NextBytes(package);
        var url = (await StandInControl.PostFileAsync(Web, "/_control/files?host=update.example&name=Setup-2.0.0.0.exe&scheme=http", package))!["url"]!;
        await StandInControl.SendAsync(HttpMethod.Put, Web, "/_control/update", new JsonObject
        {
            ["targetVersionCode"] = "2.0.0.0", ["fileSize"] = package.Length, ["updateDesc"] = "Faster start", ["downloadUrl"] = url.DeepClone(),
        });
        try
        {
            var update = Container.Current.EnsureGet<ISystemUpdateService>();

            var info = await update.CheckUpdate();
            Assert.Equal(("2.0.0.0", "3 MB", "Faster start"), (info?.Version, info?.FileSize, info?.Description));
            Assert.True(await update.Download());

            Assert.True(update.IsDownloaded);
            Assert.Equal(package, await File.ReadAllBytesAsync(update.DownloadFilePath!));
            Assert.Equal((package.Length, true), (update.CurrentDownloadProgress!.Downloaded, update.CurrentDownloadProgress.IsDownloaded));

            // A check that fails on the way keeps what was found and downloaded.
            var proxy = HttpClient.DefaultProxy;
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
            try
            {
                Assert.Equal(info, await update.CheckUpdate());
            }
            finally
            {
                HttpClient.DefaultProxy = proxy;
            }
            Assert.True(update.IsDownloaded);

            // A removed package is downloaded again.
            File.Delete(update.DownloadFilePath!);
            await update.CheckUpdate();
            Assert.True(await update.Download());
            Assert.Equal(package, await File.ReadAllBytesAsync(update.DownloadFilePath!));
        }
        finally
        {
            // A PUT with no body, in finally so the update entry set above doesn't outlast a
            // failed assertion.
            await StandInControl.SendAsync(HttpMethod.Put, Web, "/_control/update");
        }
    }
}
