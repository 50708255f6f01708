/*
 * Builds the event-report data for the AI activation page: the parameters shared by every
 * activation event, read from the AI service in the container, and the reported text of a status,
 * produced by ActivateStatusToStringConverter with the invariant culture.
 */
using System.Globalization;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using Sytazo.Net.WebServices.EventReport.Models;
using JalviRa.Apis.Services.SeewoAI;
using JalviRa.UI.Settings.ViewModels;
using JalviRa.UI.Settings.Views.Activate;

namespace JalviRa.UI.Settings.Views;

/// <summary>
/// AI 服务激活页的埋点参数
/// </summary>
public static class AIActivateReportHelper
{
    /// <summary>
    /// 每个 AI 激活埋点都带的参数：算力设备的型号与序列号
    /// </summary>
    public static EventParamDictionary GetEventParamDictionary()
    {
        var seewoAIService = Container.Current.EnsureGet<ISeewoAIService>();
        // A missing device type or serial number is sent as an empty string rather than left out.
        return new EventParamDictionary(
            ("ai_device_type", seewoAIService.AIDeviceType?.ToString() ?? ""),
            ("ai_device_sn", seewoAIService.AIDeviceSN ?? ""));
    }

    /// <summary>
    /// 激活状态的埋点取值
    /// </summary>
    public static string ActivateStatusToString(ActivateStatus status) =>
        (string)ActivateStatusToStringConverter.Instance.Convert(status, typeof(string), null!, CultureInfo.InvariantCulture);
}
