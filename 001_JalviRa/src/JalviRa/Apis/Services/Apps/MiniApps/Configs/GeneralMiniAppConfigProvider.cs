/*
 * Supplies the list of mini-apps from one of two sources, chosen by device generation. On
 * Generation7 the list is fetched from the "/v1/touchmenu/tools" UDI resource, and local edits are
 * ignored. On other generations it is read from MiniAppsConfiguration, with built-in defaults per
 * generation. The constructor subscribes to pushes of that resource: each push raises
 * MiniAppConfigUpdated and then writes the settings. Local updates and restores raise the event
 * with NeedSync set to true. The Initialize flag decides whether the stored ConfigTools or the
 * generation defaults count as current.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Sytazo.Udi;
using DotNetCampus.Logging;
using JalviRa.Utils;

namespace JalviRa.Apis.Services.Apps.MiniApps.Configs;

/// <summary>
/// 通用的小工具配置
/// </summary>
internal class GeneralMiniAppConfigProvider : IMiniAppConfigProvider
{
    public GeneralMiniAppConfigProvider()
    {
        // The push handler is registered at construction, whatever the generation. A push that
        // arrives before anyone subscribes to the event is still kept, because the handler also
        // writes it into settings.
        Esb.UdiClient.AddHandler("/v1/touchmenu/tools", HandleMiniAppsChanged);
    }

    /// <summary>
    /// 处理小工具资源变化。
    /// </summary>
    /// <param name="content"></param>
    private void HandleMiniAppsChanged(string content)
    {
        //在回调里面使用try catch方法包裹所有逻辑，防止报错导致自启动程序
        try
        {
            // Malformed JSON throws here and goes to the catch below, so neither the event nor the
            // settings write happens.
            var newToolInfos = JsonSerializer.Deserialize(content, MiniAppJsonContext.Default.ImmutableArrayUdiMiniAppInfo);

            //触发事件
            MiniAppConfigUpdated?.Invoke(this, new MiniAppConfigUpdatedEventArgs(newToolInfos));

            // 后的进行默认配置项是否初始化的判断，防止进行应用内的事件绑定之前收到udi的推送导致丢失
            MiniAppsConfiguration conf = Esb.AppConfigurator.Of<MiniAppsConfiguration>();
            // Marking Initialize true makes GetCurrentMiniAppsConfig return these pushed IDs
            // instead of the generation defaults.
            conf.Initialize = true;
            conf.ConfigTools = newToolInfos.Select(i => i.AppId);
        }
        catch (Exception exception)
        {
            // The exception is logged and swallowed. A failure while saving settings still leaves
            // the event already raised.
            Log.Error("[MiniApp] HandleMiniAppsChanged Failed.", exception);
        }
    }

    /// <inheritdoc />
    public event EventHandler<MiniAppConfigUpdatedEventArgs>? MiniAppConfigUpdated;

    /// <inheritdoc />
    public Task<ImmutableArray<UdiMiniAppInfo>?> GetMiniAppsConfigAsync()
    {
        //在回调里面使用try catch方法包裹所有逻辑，防止报错导致自启动程序
        try
        {
            // 七代通过 UDI 从互动平台获取小工具
            if (IWBInfoHelper.GetIWBGeneration() == IwbGeneration.Generation7)
            {
                // The task is returned without awaiting it. Its own catch blocks handle fetch and
                // parse failures, so the catch here only sees synchronous errors, such as one from
                // the generation lookup.
                return GetConfigFromIwbAsync();
            }
            // 其他代次使用本地保存的设置
            return GetConfigFromSettings();

        }
        catch (Exception ex)
        {
            Log.Error("[MiniApp] GetMiniAppsConfigAsync Failed.", ex);
            // A null result means that no configuration could be obtained, which differs from an
            // empty list.
            return Task.FromResult<ImmutableArray<UdiMiniAppInfo>?>(null);
        }
    }

    private static async Task<ImmutableArray<UdiMiniAppInfo>?> GetConfigFromIwbAsync()
    {
        try
        {
            // A timed-out request surfaces as TaskCanceledException and is logged separately
            // below. Either way the method returns null.
            string? content = await Esb.UdiClient.GetStringAsync("/v1/touchmenu/tools");
            if (string.IsNullOrEmpty(content))
            {
                // Null or empty content yields null rather than an empty array.
                return null;
            }
            return JsonSerializer.Deserialize(content, MiniAppJsonContext.Default.ImmutableArrayUdiMiniAppInfo);
        }
        catch (TaskCanceledException te)
        {
            Log.Error($"[MiniApp] GetMiniAppsConfigAsync Failed. 超时：{te.Message}");
            return null;
        }
        catch (Exception e)
        {
            Log.Error("[MiniApp] GetMiniAppsConfigAsync Failed.", e);
            return null;
        }
    }

    private Task<ImmutableArray<UdiMiniAppInfo>?> GetConfigFromSettings()
    {
        var config = GetCurrentMiniAppsConfig();
        // This path never yields null: a null ID list becomes an empty array.
        return Task.FromResult<ImmutableArray<UdiMiniAppInfo>?>(config?.ToUdiMiniAppInfos() ?? ImmutableArray<UdiMiniAppInfo>.Empty);
    }

    public void UpdateMiniAppsConfig(ImmutableArray<string> miniAppIds)
    {
        //七代机不支持配置
        if (IWBInfoHelper.GetIWBGeneration() == IwbGeneration.Generation7)
        {
            // On Generation7 the list belongs to UDI, so no event is raised and nothing is saved.
            Log.Info("[MiniApp] UpdateMiniAppsConfig Ignored. 七代机不支持小工具配置。");
            return;
        }
        //触发事件
        MiniAppConfigUpdated?.Invoke(this, new MiniAppConfigUpdatedEventArgs(miniAppIds.ToUdiMiniAppInfos(), true));

        // 后保存设置
        MiniAppsConfiguration conf = Esb.AppConfigurator.Of<MiniAppsConfiguration>();
        conf.Initialize = true;
        // An empty miniAppIds is stored by the ConfigTools setter as a placeholder and reads back
        // as empty.
        conf.ConfigTools = miniAppIds;
    }

    /// <inheritdoc />
    public Task RestoreMiniAppsConfigAsync()
    {

        // 触发事件
        if (IWBInfoHelper.GetIWBGeneration() == IwbGeneration.Generation7)
        {
            Log.Info("[MiniApp] RestoreMiniAppsConfigAsync Ignored. 七代机不支持小工具配置。");
            return Task.CompletedTask;
        }

        // GetDefaultMiniAppIds returns null only for Generation7, which has already returned
        // above.
        var ids = GetDefaultMiniAppIds();
        if (ids is not null)
        {
            MiniAppConfigUpdated?.Invoke(this, new MiniAppConfigUpdatedEventArgs(ids.Value.ToUdiMiniAppInfos(), true));
        }
        else
        {
            Log.Warn($"[MiniApp] RestoreMiniAppsConfigAsync Failed. 未找到默认的 MiniAppIds。整机代次为：{IWBInfoHelper.GetIWBGeneration()}。");
            return Task.CompletedTask;
        }

        // 保存设置
        MiniAppsConfiguration conf = Esb.AppConfigurator.Of<MiniAppsConfiguration>();
        // Clearing Initialize, rather than storing the defaults, makes every later read recompute
        // the defaults from the generation.
        conf.Initialize = false;
        conf.ConfigTools = [];
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    public ImmutableArray<string>? GetCurrentMiniAppsConfig()
    {
        MiniAppsConfiguration config = Esb.AppConfigurator.Of<MiniAppsConfiguration>();

        // A null or false Initialize both fall back to the defaults. For example, with Initialize
        // null on Generation8, the 12 built-in IDs are returned. The spread copies the getter's
        // filtered, de-duplicated IDs into an immutable array.
        return config.Initialize == true
            ? [.. config.ConfigTools.ToList()]
            : GetDefaultMiniAppIds();
    }

    private static ImmutableArray<string>? GetDefaultMiniAppIds()
    {
        // Generation7 has no local defaults (null). Generation8 gets twelve IDs, and every other
        // generation gets six.
        return IWBInfoHelper.GetIWBGeneration() switch
        {
            IwbGeneration.Generation7 => null,
            IwbGeneration.Generation8 =>
            [
                //快捷操作
                "com.sytazo.velsatec.desktop",
                "com.sytazo.velsatec.desktop_annotation",
                "com.sytazo.velsatec.desktop_halfscreen",
                "com.sytazo.velsatec.desktop_luckyrandom",
                "com.sytazo.velsatec.desktop_timer",
                "com.sytazo.velsatec.task_filetransfer",
                "com.sytazo.velsatec.read_aloud",
                "com.sytazo.velsatec.self_study",
                "com.sytazo.velsatec.desktop_screenshot",

                //系统工具
                "com.sytazo.velsatec.all_apps",
                "com.sytazo.velsatec.keyboard",
                "com.sytazo.velsatec.usb_disk",

            ],
            _ =>
            [
                "com.sytazo.velsatec.easiscreenperceptionminiapp",
                "com.sytazo.velsatec.read_aloud",
                "com.sytazo.velsatec.self_study",

                // 七代机缺省小工具 ID，详见《自启动程序九代化迁移方案 - 互动平板打包 - 交付类型调整主控应用容器去除 + 功能点设置页》，点名点、抢答、计时器。
                "com.sytazo.velsatec.desktop_rollcall",
                "com.sytazo.velsatec.desktop_luckyrandom",
                "com.sytazo.velsatec.desktop_timer",
            ]
        };
    }
}
