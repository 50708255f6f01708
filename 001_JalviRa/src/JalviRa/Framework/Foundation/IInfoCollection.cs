#nullable enable

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Sytazo.Net.WebServices.EventReport;

namespace JalviRa.Framework.Foundation;

/// <summary>
/// 表示行为监测收集的接口。
/// </summary>
public interface IInfoCollection : IEventReporter
{
    /// <summary>
    /// 异步缓存数据。
    /// </summary>
    /// <returns></returns>
    ValueTask CacheDataAsync();

    /// <summary>
    /// 反馈
    /// </summary>
    void FeedBack(string title, string content, string? phone, IList<string> attachments, Action<bool> sentAction);
}
