using System.Runtime.Serialization;

namespace JalviRa.Apis.Services.Web.LightIot;

/// <summary>
/// Web socket 通知消息实体
/// </summary>
/// <typeparam name="T"></typeparam>
[DataContract]
public class NotifyMessage<T>
{
    /// <summary>
    /// 消息地址
    /// </summary>
    [DataMember(Name = "url")]
    public string Url { get; private set; }

    /// <summary>
    /// 追踪id
    /// </summary>
    [DataMember(Name = "traceId")]
    public string TraceId { get; private set; }

    /// <summary>
    /// 数据
    /// </summary>
    [DataMember(Name = "data")]
    public T Data { get; private set; }
}
