/*
 * Integration tests of the feedback service's Submit, checked through the requests that the
 * feedback and storage hosts recorded. The first test writes a picture and a log file and submits
 * with logs included. It then checks that the feedback body carries the text, a shortened title
 * and the phone, plus picture and annex lists whose URLs match uploads to the storage host.
 * Finally it downloads the archive and looks for the log. The second test submits a picture path
 * that does not exist and expects false with no new feedback request.
 */
using System.IO.Compression;
using System.Text.Json.Nodes;
using JalviRa.Apis.Services.Feedback;
using JalviRa.Tests.Support;
using Sytazo.AppHosting.Extensions.DependencyInjection;

namespace JalviRa.Tests.Web;

/// <summary>
/// Feedback from the About page, with the web stand-ins behind the proxy.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class FeedbackTests(JalviRaFixture fixture)
{
    private Uri Web => fixture.Web.ProxyAddress;

    [Fact]
    public async Task SubmitsTextWithAnImageAndTheLogs()
    {
        var picture = Path.Combine(Directory.CreateTempSubdirectory().FullName, "pen.png");
        // The file's content is arbitrary; only its name and its upload are checked.
        await File.WriteAllBytesAsync(picture, [0x89, 0x50, 0x4E, 0x47, 1, 2, 3]);
        // Where the program's logger writes (EasiStyleCompositeLoggerExtensions' product family and name).
        var logs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Velsatec", "JalviRa", "Logs");
        Directory.CreateDirectory(logs);
        // The log is written into the folder the logger uses, so the archive built by Submit picks
        // it up.
        await File.WriteAllTextAsync(Path.Combine(logs, "feedback-test.log"), "a line of the log");

        var submitted = await Container.Current.EnsureGet<IFeedbackService>()
            .Submit("The pen lags behind when writing fast", [picture], "", "13800000000", true);

        Assert.True(submitted);
        var feedback = (await StandInControl.ReceivedAsync(Web, "feedback.contoso.example")).Last()!["body"]!;
        Assert.Equal("The pen lags behind when writing fast", feedback["content"]!.GetValue<string>());
        // The title is a bracketed prefix followed by the first 16 characters of the content: "The
        // pen lags beh".
        Assert.Equal("[contoso]The pen lags beh", feedback["title"]!.GetValue<string>());
        Assert.Equal("13800000000", feedback["feedbackPersonPhone"]!.GetValue<string>());
        // The picture and annex fields are JSON arrays serialized into strings, so each one is
        // parsed a second time.
        var pictures = JsonNode.Parse(feedback["picture"]!.GetValue<string>())!.AsArray();
        Assert.Equal("pen.png", Assert.Single(pictures)!["name"]!.GetValue<string>());
        var annex = JsonNode.Parse(feedback["annex"]!.GetValue<string>())!.AsArray();
        Assert.Equal("Logs.zip", Assert.Single(annex)!["name"]!.GetValue<string>());
        var uploads = (await StandInControl.ReceivedAsync(Web, "cstore.example")).Select(u => u!["body"]!["downloadUrl"]!.GetValue<string>()).ToList();
        Assert.Contains(pictures[0]!["url"]!.GetValue<string>(), uploads);
        Assert.Contains(annex[0]!["url"]!.GetValue<string>(), uploads);
        // The uploaded archive holds the log.
        using var client = new HttpClient();
        using var archive = new ZipArchive(new MemoryStream(await client.GetByteArrayAsync(annex[0]!["url"]!.GetValue<string>())));
        // Entries are stored under a JalviRa folder, so the log written above appears as
        // JalviRa/feedback-test.log.
        Assert.Contains(archive.Entries, e => e.FullName == "JalviRa/feedback-test.log");
    }

    /// <summary>
    /// Feedback whose pictures could not all be uploaded is not sent at all.
    /// </summary>
    [Fact]
    public async Task SendsNothingWhenAPictureCannotBeUploaded()
    {
        // The requests already recorded are counted first, so feedback from earlier tests does not
        // affect the comparison.
        var sent = (await StandInControl.ReceivedAsync(Web, "feedback.contoso.example")).Count;

        var submitted = await Container.Current.EnsureGet<IFeedbackService>()
            .Submit("The screen flickers", [Path.Combine(Path.GetTempPath(), "no-such-picture.png")], "", "", false);

        Assert.False(submitted);
        Assert.Equal(sent, (await StandInControl.ReceivedAsync(Web, "feedback.contoso.example")).Count);
    }
}
