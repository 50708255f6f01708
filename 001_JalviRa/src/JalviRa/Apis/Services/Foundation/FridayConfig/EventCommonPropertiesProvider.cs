/*
 * Copies a list of CommonProperty into a key-to-value dictionary at construction and keeps that
 * dictionary current by subscribing to each property's ValueChanged. BuildCommonProperties hands
 * out a fresh copy of it with account data added on each call. FilterCommonProperties returns its
 * input unchanged.
 */
using Sytazo.AppHosting.Extensions.DependencyInjection;
using Sytazo.Net.WebServices.EventReport;
using JalviRa.Apis.Services.Account;

namespace JalviRa.Apis.Services.Foundation.FridayConfig;

class EventCommonPropertiesProvider : IEventCommonPropertiesProvider
{
    /// <summary>
    /// 构建 EventCommonPropertiesProvider 的新实例。
    /// </summary>
    /// <param name="commonPropertyList"></param>
    public EventCommonPropertiesProvider(IReadOnlyList<CommonProperty> commonPropertyList)
    {
        Dictionary<string, object?> commonProperties;
        Dictionary<string, CommonProperty> dictionary = new();
        // 这里的同名属性，采用后者覆盖前者的逻辑。
        foreach (var p in commonPropertyList)
        {
            dictionary[p.Key] = p;
        }

        var newCommonProperties = new Dictionary<string, object?>();
        commonProperties = newCommonProperties;
        // Only the surviving item for each key is subscribed, so later changes to an overridden
        // duplicate are ignored.
        foreach (var p in dictionary.Values)
        {
            newCommonProperties[p.Key] = p.Value;
            // The handler writes into the same dictionary object that _commonProperties holds, so
            // updates show up in later BuildCommonProperties copies. Handlers are never removed.
            p.ValueChanged += (sender, args) =>
            {
                if (sender is not CommonProperty commonProperty)
                    return;
                newCommonProperties[commonProperty.Key] = args;
            };
        }

        _commonProperties = commonProperties;
    }

    readonly IReadOnlyDictionary<string, object?> _commonProperties;

    /// <summary>
    /// 构建一个最初阶段公共属性。在大多数情况下使用这个公共属性。
    /// <para>目前有如下属性需要实时更新：</para>
    /// <para>device_ifp_id；school_name；user_id</para>
    /// </summary>
    /// <returns></returns>
    public IDictionary<string, object?> BuildCommonProperties()
    {
        // The copy keeps the additions below out of the shared dictionary. $tid mirrors
        // device_ifp_id, or is empty when that key is absent or null. A common property keyed
        // $tid, user_id or school_name would make Add throw.
        var commonProperties = _commonProperties.ToDictionary();
        commonProperties.TryGetValue("device_ifp_id", out var deviceIfpId);
        commonProperties.Add("$tid", deviceIfpId ?? "");

        // The account service is resolved on every call, so the user and school values follow the
        // current account; a null service gives empty strings.
        var accountService = Container.Current.Get<IAccountService>();
        commonProperties.Add("user_id", accountService?.UserId ?? "");
        commonProperties.Add("school_name", accountService?.UnitName ?? "");
        return commonProperties;
    }

    /// <summary>
    /// 这是最后过滤一次公共属性时的逻辑。
    /// 一般的逻辑是在构建器【<see cref="BuildCommonProperties"/>】里做好了需要的属性，这里一般来说直接返回就好了。
    /// 但是在类型转成 json 之前还有一层过滤，这个是为了避免有一些不能被 json 序列化的对象。
    /// </summary>
    public IDictionary<string, object?> FilterCommonProperties(IDictionary<string, object?> commonProperties)
    {
        return commonProperties;
    }
}
