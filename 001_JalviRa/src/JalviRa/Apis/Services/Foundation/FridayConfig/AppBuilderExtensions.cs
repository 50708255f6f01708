using Avalonia;
using DotNetCampus.Logging;

namespace JalviRa.Apis.Services.Foundation.FridayConfig;

/// <summary>
/// 在应用程序构建器上启用数据上报。
/// </summary>
public static class AppBuilderExtensions
{
    /// <summary>
    /// 在后台构建数据上报服务；构建完成时它接管 <see cref="EventReportAction"/>，之前缓存的事件随之上报。
    /// </summary>
    public static AppBuilder UseInfoCollection(this AppBuilder builder, InfoCollectionBuilder infoCollectionBuilder)
    {
        Task.Run(infoCollectionBuilder.Build).ContinueWith(
            t => Log.Error("[InfoCollection] 数据上报构造失败", t.Exception),
            TaskContinuationOptions.OnlyOnFaulted);
        return builder;
    }
}
