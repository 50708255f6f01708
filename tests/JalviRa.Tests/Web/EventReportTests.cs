using System.Text.Json.Nodes;
using Avalonia;
using JalviRa.Apis.Services.Foundation;
using JalviRa.Apis.Services.Foundation.FridayConfig;
using JalviRa.Tests.Support;
using JalviRa.UI.Settings.Abroad;
using Sytazo.Net.WebServices.EventReport.Models;
using AppBuilderExtensions = JalviRa.Apis.Services.Foundation.FridayConfig.AppBuilderExtensions;

namespace JalviRa.Tests.Web;

/// <summary>
/// The events the code reports reach the telemetry stand-in; in an edition with the
/// user-experience plan, only after the user joined it.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class EventReportTests(JalviRaFixture fixture)
{
    [Fact]
    public async Task PostsEventsAfterConsentAndDropsThemBefore()
    {
        var gated = ClientEdition.Current.FeatureSwitches.UserExperiencePlanEnabled;
        EventReportAction.ReportEvent("sidebar_top_school_click", new EventParamDictionary(0));
        if (gated)
        {
            // As the plan's window does when the user joins; on Linux the consent lives only in the helper
            // (UcmConfiguration reads nothing there).
            UserExperiencePlanHelper.OpenUserExperiencePlan();
        }
        EventReportAction.ReportEvent("sidebar_tools_more_slide", new EventParamDictionary { { "tools_page_no", "2" } });
        // As Program.BuildAvaloniaApp does.
        AppBuilderExtensions.UseInfoCollection(AppBuilder.Configure<Application>(), new InfoCollectionBuilder()
            .AddCommonEventProperties(new CommonEventProperties())
            .AddCommonEventProperties(SideBarProperties.Instance.GetCommonProperties()));

        var events = await WaitForEventsAsync("sidebar_tools_more_slide", TimeSpan.FromSeconds(45));

        var posted = Assert.Single(events, e => e["id"]!.GetValue<string>() == "sidebar_tools_more_slide")["properties"]!;
        Assert.Equal(("2", "jalvira"), (posted["tools_page_no"]!.GetValue<string>(), posted["app_name"]!.GetValue<string>()));
        Assert.Equal(!gated, events.Any(e => e["id"]!.GetValue<string>() == "sidebar_top_school_click"));
    }

    /// <summary>
    /// The events the telemetry stand-in received, once one is <paramref name="eventId"/> (the reporter posts in batches).
    /// </summary>
    private async Task<List<JsonNode>> WaitForEventsAsync(string eventId, TimeSpan timeout)
    {
        var deadline = DateTime.UtcNow + timeout;
        while (true)
        {
            var events = (await StandInControl.ReceivedAsync(fixture.Web.ProxyAddress, "telemetry.example"))
                .SelectMany(r => r!["body"]!["events"]!.AsArray()).Select(e => e!).ToList();
            if (events.Any(e => e["id"]!.GetValue<string>() == eventId) || DateTime.UtcNow > deadline)
            {
                return events;
            }
            await Task.Delay(500);
        }
    }
}
