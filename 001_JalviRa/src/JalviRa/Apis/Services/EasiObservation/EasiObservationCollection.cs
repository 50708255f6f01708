/*
 * Sends named QOS events, with optional properties, through one shared event reporter. Initialize
 * picks the production app key, or the test key when the configurator in the container says to use
 * the test environment, and stores a new EventCollection in Reporter. Each Report overload skips
 * sending when the edition has the user-experience-plan switch on and the user has not joined the
 * plan. Otherwise it forwards to Reporter and logs any exception instead of throwing. Initialize
 * must run before Report: with Reporter still null, the call throws a NullReferenceException that
 * is caught and logged.
 */
using System.Diagnostics.CodeAnalysis;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using Sytazo.QOS.Live;
using Sytazo.QOS.Live.Interfaces;
using DotNetCampus.Logging;
using JalviRa.UI.Settings.Abroad;

namespace JalviRa.Apis.Services.EasiObservation;

/// <summary>
/// EasiObservation 客户端，用于上报数据到 EasiObservation 服务器进行 QOS 统计
/// </summary>
public static class EasiObservationCollection
{
    /// <summary>
    /// Null until Initialize runs; a second Initialize replaces the instance instead of reusing it.
    /// </summary>
    public static IEventCollection? Reporter { get; private set; }

    /// <summary>
    /// 初始化并开启侧边栏统计，请确保没有重复初始化
    /// </summary>
    [MemberNotNull(nameof(Reporter))]
    public static void Initialize()
    {
        var appKey = EasiObservationFridayKeys.FridayKey;
        var observationCollection = Container.Current.EnsureGet<EasiObservation.EasiObservationConfigurator>();
        if (observationCollection.IsUseTestEnvironment)
        {
            appKey = EasiObservationFridayKeys.FridayTestKey;
        }

        Reporter = new EventCollection(appKey);
    }

    public static void Report(string eventId)
    {
        // Sending is blocked only when both hold; with the feature switch off, events are sent
        // whatever the user setting.
        if (ClientEdition.Current.FeatureSwitches.UserExperiencePlanEnabled
            && !UserExperiencePlanHelper.IsEnabled)
        {
            return;
        }
        try
        {
            Reporter.ReportEvent(eventId);
        }
        catch (Exception e)
        {
            Log.Error("[EasiObservation] Report Failed", e);
        }
    }

    public static void Report(string eventId, string property, string value)
    {
        if (ClientEdition.Current.FeatureSwitches.UserExperiencePlanEnabled
            && !UserExperiencePlanHelper.IsEnabled)
        {
            return;
        }
        try
        {
            // The single property is wrapped in a one-entry dictionary so it uses the same
            // ReportEvent overload as the dictionary form.
            Reporter.ReportEvent(eventId, new Dictionary<string, object>()
            {
                { property, value }
            });
        }
        catch (Exception e)
        {
            Log.Error("[EasiObservation] Report Failed", e);
        }
    }

    public static void Report(string eventId, IDictionary<string, object> eventParams)
    {
        if (ClientEdition.Current.FeatureSwitches.UserExperiencePlanEnabled
            && !UserExperiencePlanHelper.IsEnabled)
        {
            return;
        }
        try
        {
            Reporter.ReportEvent(eventId, eventParams);
        }
        catch (Exception e)
        {
            Log.Error("[EasiObservation] Report Failed", e);
        }
    }
}
