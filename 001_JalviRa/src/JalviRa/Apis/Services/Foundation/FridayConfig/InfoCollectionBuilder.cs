/*
 * Builds the info collection service in steps. The constructor picks reporting keys for the
 * current operating system, and the AddCommonEventProperties overloads collect properties attached
 * to every event. Build waits briefly for those properties to initialise, then creates the
 * reporter, registers it as the target of the global event report action, and wraps it. Calls
 * chain because each add method returns the builder itself.
 */
using Sytazo.Net.WebServices.EventReport;
using DotNetCampus.Logging;
using JalviRa.Framework.Foundation;

namespace JalviRa.Apis.Services.Foundation.FridayConfig;

/// <summary>
/// 信息收集构建器。
/// </summary>
public class InfoCollectionBuilder
{
    private readonly FridayConfig _fridayConfig;
    private readonly List<CommonProperty> _commonProperties = new();

    /// <summary>
    /// 构造。
    /// </summary>
    public InfoCollectionBuilder()
    {
        _fridayConfig = CreateFridayConfig();
    }

    private FridayConfig CreateFridayConfig()
    {
        // Any non-Windows system, not only Linux, gets the Linux keys.
        if (OperatingSystem.IsWindows())
        {
            return new FridayConfig(
                ClientEdition.Current.Properties.WindowsFridayProKey,
                ClientEdition.Current.Properties.WindowsFridayDevKey,
                ClientEdition.Current.Properties.WindowsFridayTestKey);
        }
        else
        {
            return new FridayConfig(
                ClientEdition.Current.Properties.LinuxFridayProKey,
                ClientEdition.Current.Properties.LinuxFridayDevKey,
                ClientEdition.Current.Properties.LinuxFridayTestKey);
        }
    }

    /// <summary>
    /// 添加上报公共事件属性。
    /// </summary>
    /// <returns></returns>
    public InfoCollectionBuilder AddCommonEventProperties(CommonEventProperties commonEventProperties)
    {
        // Each name and value-or-task pair becomes one CommonProperty, in the order the dictionary
        // yields them.
        foreach (var (name, valueOrTask) in commonEventProperties.ToDictionary())
        {
            _commonProperties.Add(new CommonProperty(name, valueOrTask));
        }

        return this;
    }

    /// <summary>
    /// 添加上报公共事件属性。
    /// </summary>
    /// <returns></returns>
    public InfoCollectionBuilder AddCommonEventProperties(IReadOnlyList<CommonProperty> commonEventProperties)
    {
        foreach (var property in commonEventProperties)
        {
            // Null entries are skipped so Build never reads InitTask from a null property.
            if (property is not null)
            {
                _commonProperties.Add(property);
            }
        }

        return this;
    }

    /// <summary>
    /// 构建出服务。
    /// </summary>
    public async Task<IInfoCollection> Build()
    {
        // Build copies the collected list, so properties added to the builder afterwards do not
        // reach this reporter.
        var commonProperties = new List<CommonProperty>();
        var commonPropertyTasks = new List<Task>();
        foreach (var commonProperty in _commonProperties)
        {
            commonProperties.Add(commonProperty);
            // Only unfinished init tasks are waited on. With none pending, WhenAll over the empty
            // list completes at once and Build does not wait; if one never finishes, Build goes on
            // after 60 seconds.
            if (commonProperty.InitTask.IsCompleted is false)
            {
                commonPropertyTasks.Add(commonProperty.InitTask);
            }
        }

        // 等待所有的公共属性都已经准备好，才生成数据上报并返回。
        // 这样做是为了尽量保证全局的公共事件属性都被添加到了。
        // 如果超过 60s 还没准备好，那么不再等待。
        await Task.WhenAny(Task.WhenAll(commonPropertyTasks), Task.Delay(TimeSpan.FromSeconds(60)));
        // A faulted init task does not stop construction, because WhenAny returns the finished
        // task without rethrowing its error.
        var eventReporter = GetEventReporter(_fridayConfig, new EventCommonPropertiesProvider(commonProperties));
        Log.Info("[InfoCollection] 数据上报构造完成");
        return new InfoCollection(eventReporter);
    }

    private static AssistantEventReporter GetEventReporter(FridayConfig fridayConfig,
        IEventCommonPropertiesProvider eventCommonPropertiesProvider)
    {
        string fridayKey;
        bool isReportImmediately;
        // The check returns false, so the production key and deferred reporting are used; the
        // test-key branch would send every event immediately.
        if (IsInnerOrTestEnvironment())
        {
            fridayKey = fridayConfig.FridayTestKey;
            isReportImmediately = true;
        }
        else
        {
            fridayKey = fridayConfig.FridayKey;
            isReportImmediately = false;
        }

        var fridayUrl = ClientEdition.Current.Properties.FridayUrl;

        var reporter = new AssistantEventReporter(fridayKey, eventCommonPropertiesProvider, fridayUrl)
        {
            IsReportImmediately = isReportImmediately
        };
        // Events raised through the global action are logged and then reported through this
        // reporter.
        EventReportAction.Inject((eventId, parameters) =>
        {
            Log.Info($"[InfoCollection] 上报事件：{eventId}");
            reporter.ReportEvent(eventId, parameters);
        });
        return reporter;
    }

    private static bool IsInnerOrTestEnvironment()
    {
        return false;
    }
}
