/*
 * Sends each ReportEvent overload either to the immediate path or to the base class's ordinary
 * path, depending on IsReportImmediately, so one flag switches a reporter between the two modes.
 * The dictionary overloads also check property names with EventReportChecker when
 * DebuggingProperties.IsDebug is set, and a bad name throws before anything reaches the base
 * class. The ReportEventImmediately overrides for plain and generic values only forward to the
 * base.
 */
using Sytazo.Net.WebServices.EventReport;

namespace JalviRa.Apis.Services.Foundation.FridayConfig;

class AssistantEventReporter : EventReporter
{
    /// <summary>
    ///  获取或设置一个值，指示事件是否应该立即上报。
    /// </summary>
    public bool IsReportImmediately { get; set; }

    public AssistantEventReporter
    (
        string fridayAppId,
        IEventCommonPropertiesProvider commonPropertiesProvider,
        string url = ""
    ) : base(url, fridayAppId, commonPropertiesProvider)
    {
        // Called once per instance, during construction; its result is not awaited here.
        FlushCacheDataAsync();
    }

    public override void ReportEvent(string eventId)
    {
        // The flag is read on every call, so changing it later affects only events reported after
        // the change.
        if (IsReportImmediately)
            ReportEventImmediately(eventId);
        else
            base.ReportEvent(eventId);
    }

    public override void ReportEvent(string eventId, string eventValue)
    {
        if (IsReportImmediately)
            ReportEventImmediately(eventId, eventValue);
        else
            base.ReportEvent(eventId, eventValue);
    }

    public override void ReportEvent<T>(string eventId, T eventValue)
    {
        if (IsReportImmediately)
            ReportEventImmediately(eventId, eventValue);
        else
            base.ReportEvent(eventId, eventValue);
    }

    public override void ReportEventImmediately(string eventId)
    {
        base.ReportEventImmediately(eventId);
    }

    public override void ReportEventImmediately(string eventId, string eventValue)
    {
        base.ReportEventImmediately(eventId, eventValue);
    }

    public override void ReportEventImmediately<T>(string eventId, T eventValue)
    {
        base.ReportEventImmediately(eventId, eventValue);
    }

    public override void ReportEvent(string eventId,
        IDictionary<string, object> eventParams)
    {
        // When the flag is set, the name check runs inside ReportEventImmediately instead, so it
        // happens exactly once on either path.
        if (IsReportImmediately)
            ReportEventImmediately(eventId, eventParams);
        else
        {
            // 专门留一个线路，用于检查属性命名是否正确。这个检查需要做起来耗时，因此只在调试模式下检查。
            if (Sytazo.ComponentModel.DebuggingProperties.IsDebug)
            {
                EventReportChecker.CheckIsAnyInvalidPropertyName(eventParams);
            }

            base.ReportEvent(eventId, eventParams);
        }
    }

    public override void ReportEventImmediately(string eventId,
        IDictionary<string, object> eventParams)
    {
        // 专门留一个线路，用于检查属性命名是否正确。这个检查需要做起来耗时，因此只在调试模式下检查。
        if (Sytazo.ComponentModel.DebuggingProperties.IsDebug)
        {
            EventReportChecker.CheckIsAnyInvalidPropertyName(eventParams);
        }

        base.ReportEventImmediately(eventId, eventParams);
    }
}
