/*
 * Turns the device list reported by a LightIotService into at most four side-bar entries plus an
 * optional More entry, and decides whether the IoT area is visible. Each DeviceChanged event is
 * converted into IotToolInfo items, then UpdateDisplayToolInfos runs on the UI thread. It keeps
 * one device per product, sorts by priority and refills DisplayIotToolInfos. Icons are loaded from
 * packaged PNG resources and cached per product name. IsShow uses the same rule after each refresh
 * and when SetIsShow stores the ShowIotDevices setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Threading;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using JalviRa.Framework.Input.Commands;
using Sytazo.Net.WebServices.EventReport.Models;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Foundation.FridayConfig;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Apis.Services.Udi;
using JalviRa.Apis.Services.Web.LightIot;
using JalviRa.Framework.Mvvm;
using JalviRa.Localizations;
using JalviRa.Utils;
using ReactiveUI;
using static JalviRa.Apis.Esb;

namespace JalviRa.UI.SideBars.ViewModels;

public class IotViewModel : ServiceViewModel
{
    public IotViewModel()
    {
        OpenIotTerminal = new AsyncCommand(OpenIotTerminalAsync);
        _iotService = new LightIotService();
        // The handler is attached before Init is called, so device changes raised from Init onward
        // reach IotService_OnDeviceChanged.
        _iotService.DeviceChanged += IotService_OnDeviceChanged;
        _iotService.Init();
    }
    private readonly LightIotService _iotService;
    /// <summary>
    /// Cache of successfully loaded icons keyed by product name; failed loads are not stored, so
    /// they are retried on the next request.
    /// </summary>
    private readonly Dictionary<string, Bitmap?> _bitmaps = [];

    /// <summary>
    /// 打开物联终端命令
    /// </summary>
    public AsyncCommand OpenIotTerminal { get; }

    private const string DeviceOff = "OFF";
    private bool _isShow;
    public bool IsShow
    {
        get => _isShow;
        private set => this.RaiseAndSetIfChanged(ref _isShow, value);
    }

    /// <summary>
    /// 物联终端是否展示
    /// </summary>
    /// <param name="isShow"></param>
    public void SetIsShow(bool isShow)
    {
        // The setting is written first because the check below reads it back. On devices other
        // than Generation8 the setting does not hide the area, and visibility only follows whether
        // any entries exist.
        AppConfigurator.Of<MainConfiguration>().ShowIotDevices = isShow;
        if (HardwareRecognizer.IsGeneration8Device && !AppConfigurator.Of<MainConfiguration>().ShowIotDevices)
        {
            IsShow = false;
            return;
        }
        IsShow = DisplayIotToolInfos.Any();
    }

    /// <summary>
    /// 处理物联设备信息
    /// </summary>
    /// <param name="deviceInfos"></param>
    /// <returns></returns>
    private List<IotToolInfo> GetIotToolInfos(List<DeviceInfo> deviceInfos)
    {
        var toolInfos = new List<IotToolInfo>();
        foreach (var deviceInfo in deviceInfos)
        {
            if (string.IsNullOrEmpty(deviceInfo.Sid))
            {
                Log.Info("获取到的设备 Sid 为空或空字符串,与协议规定不符合，不进行处理");
                continue;
            }

            // A device counts as in use when ConnectState is non-empty and not OFF in any letter
            // case: "off" or null give false, while "ON" or "connected" give true.
            var isUsing = !string.IsNullOrEmpty(deviceInfo.ConnectState) && !deviceInfo.ConnectState.ToUpper().Equals(DeviceOff);
            var toolInfo = new IotToolInfo
            {
                IsUsing = isUsing,
                Id = deviceInfo.Sid,
                GroupName = deviceInfo.Product,
                Image = GetImageSource(deviceInfo.Product),
                Priority = GetPriority(deviceInfo.Product),
                Text = deviceInfo.ProductName,
            };

            toolInfos.Add(toolInfo);
        }

        return toolInfos;
    }

    /// <summary>
    /// 获取展示优先级
    /// </summary>
    /// <param name="product"></param>
    /// <returns></returns>
    private int GetPriority(string product)
    {
        // Higher values come first on screen; any unlisted product, including null, gets 0 and
        // sorts after every listed one.
        return product switch
        {
            "wisdom_platform" => 60,
            "visual_presenter" => 50,
            "smartpen" => 40,
            "voice_microphone" => 30,
            "speaker" => 20,
            "exceed_share" => 10,
            _ => 0
        };
    }

    /// <summary>
    /// 更新展示的物联设备信息
    /// </summary>
    /// <param name="toolInfos"></param>
    private void UpdateDisplayToolInfos(List<IotToolInfo> toolInfos)
    {
        DisplayIotToolInfos.Clear();
        var mergedToolInfos = new List<IotToolInfo>();
        var toolInfoGroups = toolInfos.GroupBy(x => x.GroupName);
        // 将Iot设备进行分类，相同产品的设备只保留一个
        foreach (var toolInfoGroup in toolInfoGroups)
        {
            // In each product group the first device in use wins; if none is in use, the first
            // device of the group is kept, so each product yields exactly one entry.
            var info = toolInfoGroup.FirstOrDefault(x => x.IsUsing) ?? toolInfoGroup.FirstOrDefault();
            if (info != null) mergedToolInfos.Add(info);
        }
        // Uses IotToolInfo.CompareTo, which orders by descending Priority; List.Sort is not
        // stable, so products with equal priority may appear in any order.
        mergedToolInfos.Sort();
        // 截取优先级最高的四个设备进行展示
        const int defaultMaxDisplay = 4;
        for (var i = 0; i < mergedToolInfos.Count && i < defaultMaxDisplay; i++)
        {
            DisplayIotToolInfos.Add(mergedToolInfos[i]);
        }

        // Example: six distinct products give four entries plus this More entry, five in all;
        // exactly four products give no More entry.
        if (mergedToolInfos.Count > 4)
        {
            // 添加更多按钮
            var moreItem = new IotToolInfo
            {
                Image = GetImageSource("iot_more"),
                Text = Lang.Current.Iot.More,
                IsUsing = false,
                IsMoreItem = true
            };
            DisplayIotToolInfos.Add(moreItem);
        }

        // Same visibility rule as SetIsShow, applied after every refresh so the area appears or
        // disappears as devices come and go.
        if (HardwareRecognizer.IsGeneration8Device && !AppConfigurator.Of<MainConfiguration>().ShowIotDevices)
        {
            IsShow = false;
            return;
        }
        IsShow = DisplayIotToolInfos.Any();
    }

    /// <summary>
    /// 获取设备图片资源
    /// </summary>
    /// <param name="productName"></param>
    /// <returns></returns>
    private IImage? GetImageSource(string productName)
    {
        // Null or empty names, such as a device with no Product, get no icon.
        if (string.IsNullOrEmpty(productName))
        {
            return null;
        }

        if (_bitmaps.TryGetValue(productName, out var bitmap))
        {
            return bitmap;
        }

        try
        {
            var avaresUri = "avares://JalviRa/UI/SideBars/Views/Resources/Images/" + productName + ".png";
            var uri = new Uri(avaresUri);
            var resource = AssetLoader.Open(uri);
            // Any failure to open or decode the resource, for example a product with no matching
            // PNG, falls through to return null.
            bitmap = new Bitmap(resource);
            _bitmaps[productName] = bitmap;
            return bitmap;
        }
        catch
        {
            // ignored
        }

        return null;
    }

    private void IotService_OnDeviceChanged(object? sender, List<DeviceInfo> deviceInfos)
    {
        var toolInfos = GetIotToolInfos(deviceInfos);
        // GetIotToolInfos runs on the thread that raised the event; the collection change and
        // IsShow update are posted to the UI thread, and the posted work is not awaited.
        Dispatcher.UIThread.InvokeAsync(() =>
        {
            UpdateDisplayToolInfos(toolInfos);
        });
    }

    private Task OpenIotTerminalAsync()
    {
        EventReportAction.ReportEvent("sidebar_iot", new EventParamDictionary(0));
        // The hide request and the UDI command are started without awaiting, so the returned task
        // completes at once and their failures are not observed here.
        _ = Container.Current.EnsureGet<ISideBarService>().HideAsync();
        _ = Apis.Esb.UdiClient.SendCommandAsync("/v1/touchmenu/control", "MORE_SETTING");
        return Task.CompletedTask;
    }

    public ObservableCollection<IotToolInfo> DisplayIotToolInfos { get; } = [];
    private const string IotMoreRegPath = @"SOFTWARE\ResidentSideBar\Iot\More";
    private const string ExePathKey = "exePath";
    private const string ParamsKey = "params";
}

/// <summary>
/// 物联工具信息
/// </summary>
public class IotToolInfo : ServiceViewModel, IComparable<IotToolInfo>
{
    /// <summary>
    /// 工具id
    /// </summary>
    public string Id { get; init; } = "";

    /// <summary>
    /// 优先级，数字越大越优先
    /// </summary>
    public int Priority { get; set; }

    /// <summary>
    /// 工具图标
    /// </summary>
    public IImage? Image { get; init; }

    /// <summary>
    /// 设备文本
    /// </summary>
    public string? Text { get; init; }

    private bool _isUsing;

    /// <summary>
    /// 是否可用
    /// </summary>
    public bool IsUsing
    {
        get => _isUsing;
        set => this.RaiseAndSetIfChanged(ref _isUsing, value);
    }
    
    /// <summary>
    /// 分组名，相同的组内只展示一个，优先展示正在使用的设备
    /// </summary>
    public string? GroupName { get; init; }

    /// <summary>
    /// 是否为更多按钮
    /// </summary>
    public bool IsMoreItem { get; set; }

    #region Implementation of IComparable<in IotToolInfo>

    public int CompareTo(IotToolInfo? other)
    {
        if (other is null) return 1;
        // Arguments are reversed to sort in descending order: this at 60 against other at 40 gives
        // 40.CompareTo(60) = -1, so this comes first; a null other sorts before any item.
        return other.Priority.CompareTo(Priority);
    }

    #endregion
}
