/*
 * Reports large-screen tracking events through a shared event reporter, following the same pattern
 * as EasiObservationCollection. The keys are properties here instead of coming from a separate
 * keys class. Initialize uses FridayKey, or FridayTestKey when the container's configurator asks
 * for the test environment. There is no user-experience-plan check, so every Report call goes to
 * Reporter once Initialize has run. A null Reporter or a failing send is logged and never thrown
 * to the caller.
 */
using System.Diagnostics.CodeAnalysis;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using Sytazo.Configurations;
using Sytazo.Configurations.Core;
using Sytazo.QOS.Live;
using Sytazo.QOS.Live.Interfaces;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.EasiObservation;

namespace JalviRa.Apis.Services.EasiScreenPerception;

/// <summary>
/// 一体机大屏埋点
/// </summary>
public static class EasiScreenPerceptionCollection
{
    public static string FridayKey { get; } = "YOUR_FRIDAY_KEY";

    public static string FridayDebugKey { get; } = "YOUR_FRIDAY_DEBUG_KEY";

    public static string FridayTestKey { get; } = "YOUR_FRIDAY_TEST_KEY";

    /// <summary>
    /// Set by Initialize, which the app startup processor calls once at start.
    /// </summary>
    public static IEventCollection? Reporter { get; private set; } = null;

    /// <summary>
    /// 初始化并开启大屏统计，请确保没有重复初始化
    /// </summary>
    [MemberNotNull(nameof(Reporter))]
    public static void Initialize()
    {
        var appKey = FridayKey;
        var observationCollection = Container.Current.EnsureGet<EasiObservation.EasiObservationConfigurator>();
        if (observationCollection.IsUseTestEnvironment)
        {
            appKey = FridayTestKey;
        }

        Reporter = new EventCollection(appKey);
    }

    /// <summary>
    /// Sends unconditionally, with no opt-in check; a NullReferenceException from an uninitialised
    /// Reporter lands in the catch.
    /// </summary>
    public static void Report(string eventId)
    {
        try
        {
            Reporter.ReportEvent(eventId);
        }
        catch (Exception e)
        {
            Log.Error("[EasiScreenPerception] Report Failed", e);
        }
    }

    public static void Report(string eventId, string property, string value)
    {
        try
        {
            // One property becomes a one-entry dictionary for the shared ReportEvent overload.
            Reporter.ReportEvent(eventId, new Dictionary<string, object>()
            {
                { property, value }
            });
        }
        catch (Exception e)
        {
            Log.Error("[EasiScreenPerception] Report Failed", e);
        }
    }

    public static void Report(string eventId, IDictionary<string, object> eventParams)
    {
        try
        {
            Reporter.ReportEvent(eventId, eventParams);
        }
        catch (Exception e)
        {
            Log.Error("[EasiScreenPerception] Report Failed", e);
        }
    }
}
