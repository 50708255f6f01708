/*
 * Fills an about page with local device details, an optional computing-module panel and agreement
 * links, and switches among its three sub-views. The constructor picks a per-platform way to read
 * model, serial number and memory size: synchronous on Windows, and a background task on Linux
 * that marshals text updates back to the UI thread. The three agreement URLs are static, so one
 * successful fetch is reused by every later page instance, and a failed fetch is retried on the
 * next load. OnEnter and OnLeave subscribe and unsubscribe the computing-module refresh, so they
 * must be called in pairs.
 */
using System.Diagnostics;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Threading;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using DotNetCampus.Logging;
using static JalviRa.Apis.Esb;
using JalviRa.Apis.Services.Foundation;
using JalviRa.Apis.Services.SeewoAI;
using Newtonsoft.Json.Linq;
using FridayConfig = JalviRa.Apis.Services.Foundation.FridayConfig;
#pragma warning disable IDE0006 // 禁止空格出现警告
#pragma warning disable CS4014 // 由于此调用不会等待，因此在调用完成前将继续执行当前方法
namespace JalviRa.UI.Settings.Views.Pages;

public partial class AboutPage : UserControl,
    IPageWithGoBack,
    IPageWithSwitchSensitive
{
    /// <summary>
    /// 隐私协议网页 Url
    /// </summary>
    private static string? _privacyPolicyUrl;

    /// <summary>
    /// 用户协议网页 Url
    /// </summary>
    private static string? _userAgreementUrl;

    /// <summary>
    /// 个人信息处理规则网页 Url
    /// </summary>
    private static string? _personalInformationProcessingRulesUrl;

    /// <summary>
    /// Fills the device text blocks by platform; only the Linux branch is asynchronous, so those
    /// fields can stay empty briefly after construction or permanently if the request fails.
    /// </summary>
    public AboutPage()
    {
        InitializeComponent();
        if (OperatingSystem.IsWindows())
        {
            JalviRa.Utils.SMBIOSInfoHelper.EnsureInited();
            ComputerProductNameTextBlock.Text = JalviRa.Utils.SMBIOSInfoHelper.ProductName;
            ComputerSNTextBlock.Text = JalviRa.Utils.SMBIOSInfoHelper.SerialNumber;
            // The value is divided by 1024 twice and rounded, e.g. 16777216 becomes 16 and is
            // shown as "16 G".
            var sizeGB = (int)Math.Round(JalviRa.Utils.SMBIOSInfoHelper.PhysicallyInstalledSystemMemory / 1024m / 1024);
            ComputerMemorySizeTextBlock.Text = $"{sizeGB} G";
        }
        else if (OperatingSystem.IsLinux())
        {
            // Linux 下使用统御室的接口获取设备信息
            _ = Task.Run(async () =>
            {
                // Any exception from the request or file read is only logged; the UI lambdas are
                // queued fire-and-forget, so errors inside them are not caught here.
                try
                {
                    var deviceInfo = await Apis.Esb.UdiClient.GetJsonAsync("/v1/seewo/ifp/deviceinfo");
                    _ = Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        ComputerProductNameTextBlock.Text = deviceInfo?["device_pc_model"]?.GetValue<string>();
                        ComputerSNTextBlock.Text = deviceInfo?["device_pc_id"]?.GetValue<string>();
                    });
                    // /proc/meminfo lines look like "MemTotal:  16303340 kB", so after splitting
                    // on spaces, parts[1] holds the size in kB.
                    var lines = File.ReadLinesAsync("/proc/meminfo");
                    await foreach (var line in lines)
                    {
                        if (line.StartsWith("MemTotal:"))
                        {
                            int[] sizes = [4, 6, 8, 12, 16, 24, 32, 48, 64];
                            var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                            if (parts.Length > 1 && int.TryParse(parts[1].Trim(), out var result))
                            {
                                // Integer division truncates, and the result is rounded up to the
                                // next marketed size: 16303340 / 1048576 = 15, and the first entry
                                // of at least 15 is 16, giving "16 G". Anything above 48 falls
                                // back to 64. A number too large for int fails TryParse and shows
                                // nothing.
                                var memGb = result / 1024 / 1024;
                                var memorySize = sizes.FirstOrDefault(x => x >= memGb, 64);
                                _ = Dispatcher.UIThread.InvokeAsync(() => ComputerMemorySizeTextBlock.Text = $"{memorySize} G");
                            }
                            // The loop stops after the first MemTotal line even when parsing
                            // fails, so at most one memory value is ever posted.
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("[AboutPage] Get Linux device info error.", ex);
                }
            });
        }
        else
        {
            // Platforms other than Windows and Linux get fixed placeholder text and no lookup.
            ComputerProductNameTextBlock.Text = "未知系统";
            ComputerSNTextBlock.Text = "N/A";
            ComputerMemorySizeTextBlock.Text = "N/A";
        }
    }

    /// <summary>
    /// Invoke runs on the UI thread, but the returned task is not awaited, so the panel update
    /// finishes after Invoke returns.
    /// </summary>
    private void AboutPage_ActivationSourceStatusChanged(object? sender, EventArgs e)
    {
        Dispatcher.UIThread.Invoke(() =>
        {
            ShowComputingModuleItem(Container.Current.EnsureGet<ISeewoAIService>().CCSAgentInfo);
        });
    }

    /// <summary>
    /// Hides the panel when there is no agent info or no device info, and otherwise fills and shows
    /// it, so stale values are never left visible.
    /// </summary>
    private async Task ShowComputingModuleItem(SeewoAiServiceClient.Models.CCSAgentInfo? agentInfo)
    {
        if (agentInfo == null)
        {
            ComputingModuleGrid.IsVisible = false;
            return;
        }
        var deviceInfo = await Container.Current.EnsureGet<ISeewoAIService>().GetComputingDeviceInfo();
        if (deviceInfo == null)
        {
            ComputingModuleGrid.IsVisible = false;
            return;
        }
        ComputingModuleDeviceTypeTextBlock.Text = deviceInfo.DeviceType;
        ComputingModuleSNTextBlock.Text = deviceInfo.SN;
        // Memory uses binary units and storage decimal units: 17179869184 / 1024³ gives "16 G",
        // while 512110190592 / 1000³ ≈ 512.11 gives "512 G".
        ComputingModuleMemoryTextBlock.Text = $"{(int)Math.Round(deviceInfo.Memory / 1024m / 1024 / 1024)} G";
        ComputingModuleStorageTextBlock.Text = $"{(int)Math.Round(deviceInfo.Storage / 1000m / 1000m / 1000m)} G";
        ComputingModuleComputationalPowerTextBlock.Text = deviceInfo.ComputationalPower;
        // The IP comes from the agent info, not the device info, and becomes empty text when
        // missing, which IPItem_PointerReleased then treats as nothing to copy.
        ComputingModuleIPTextBlock.Text = agentInfo.Address ?? string.Empty;
        ComputingModuleGrid.IsVisible = true;
    }

    private void UserControl_Loaded(object? sender, RoutedEventArgs e)
    {
        // 获取协议链接
        GetAgreementUrl();
    }

    /// <summary>
    /// Unlike GoToHomeView, this also hides the window's back button, which the item handlers
    /// turned on when opening a sub-view.
    /// </summary>
    public void GoBack()
    {
        if (TopLevel.GetTopLevel(this) is SettingsWindow settingsWindow)
        {
            settingsWindow.ViewModel.ShowBackButton = false;
        }
        SwitchToDefaultView();
    }

    public void GoToHomeView()
    {
        SwitchToDefaultView();
    }

    /// <summary>
    /// Turns on the back button before switching so GoBack can return to the default view, and
    /// reports a click event.
    /// </summary>
    private void BuiltInComputerItem_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        if (TopLevel.GetTopLevel(this) is SettingsWindow settingsWindow)
        {
            settingsWindow.ViewModel.ShowBackButton = true;
        }
        FridayConfig.EventReportAction.ReportEvent("settings_2_system_about_ops_click");
        SwitchToBuiltInComputerView();
    }

    private void ComputingModuleItem_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        if (TopLevel.GetTopLevel(this) is SettingsWindow settingsWindow)
        {
            settingsWindow.ViewModel.ShowBackButton = true;
        }
        FridayConfig.EventReportAction.ReportEvent("settings_2_system_about_df_click");
        SwitchToComputingModuleView();
    }

    /// <summary>
    /// Each Switch method sets exactly one of the three views visible and hides the other two.
    /// </summary>
    private void SwitchToDefaultView()
    {
        DefaultView.IsVisible = true;
        BuiltInComputerView.IsVisible = false;
        ComputingModuleView.IsVisible = false;
    }

    private void SwitchToBuiltInComputerView()
    {
        DefaultView.IsVisible = false;
        BuiltInComputerView.IsVisible = true;
        ComputingModuleView.IsVisible = false;
    }

    private void SwitchToComputingModuleView()
    {
        DefaultView.IsVisible = false;
        BuiltInComputerView.IsVisible = false;
        ComputingModuleView.IsVisible = true;
    }

    /// <summary>
    /// Receives entries of the response's "data" array through Newtonsoft ToObject; only Name and
    /// Url are read.
    /// </summary>
    class AgreementItem
    {
        public string? Name { get; set; }
        public string? Url { get; set; }
    }

    /// <summary>
    /// Does nothing once all three URLs are cached; otherwise it downloads the list, matches
    /// entries by exact Name, and logs the raw response when any URL is still missing. Loaded calls
    /// it without awaiting, so clicks before it finishes only log a warning.
    /// </summary>
    private async Task GetAgreementUrl()
    {
        try
        {
            if (_privacyPolicyUrl == null || _userAgreementUrl == null
                || _personalInformationProcessingRulesUrl == null)
            {
                var requestUri = "http://account.vendor.example/account/api/v2/userAgreement/agree/IfpSetting";
                var jsonString = await new HttpClient().GetStringAsync(requestUri);
                var data = Newtonsoft.Json.Linq.JObject.Parse(jsonString);
                // statusCode in the JSON body is checked, separately from the HTTP status that
                // GetStringAsync already enforces.
                if (data?["statusCode"]?.Value<int?>() == 200)
                {
                    var agreements = data?["data"]?.ToObject<AgreementItem[]>();
                    if (agreements != null)
                    {
                        _privacyPolicyUrl = AsWebUrl(agreements.FirstOrDefault(x => x.Name == "希沃桌面隐私政策")?.Url);
                        _userAgreementUrl = AsWebUrl(agreements.FirstOrDefault(x => x.Name == "希沃桌面用户协议")?.Url);
                        _personalInformationProcessingRulesUrl = AsWebUrl(agreements.FirstOrDefault(x => x.Name == "个人信息处理规则")?.Url);
                    }

                    if (_privacyPolicyUrl == null || _userAgreementUrl == null
                        || _personalInformationProcessingRulesUrl == null)
                    {
                        Log.Error($"[AboutPage] GetAgreementUrl error. Response: {jsonString}");
                    }
                }
                else
                {
                    Log.Error($"[AboutPage] GetAgreementUrl error. Response: {jsonString}");
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error("[AboutPage] GetAgreementUrl error. ", ex);
        }
    }

    /// <summary>
    /// Returns the original string only when it parses as an absolute http or https URI; relative
    /// text, null, and other schemes such as ftp or file give null.
    /// </summary>
    private static string? AsWebUrl(string? url)
    {
        return Uri.TryCreate(url, UriKind.Absolute, out var uri)
            && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
            ? url
            : null;
    }

    /// <summary>
    /// The feedback and complaint items open the same dialog type and differ only in the
    /// constructor argument.
    /// </summary>
    private void FeedbackItem_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        (TopLevel.GetTopLevel(this) as SettingsWindow)?.ShowSettingsDialog(new JalviRa.UI.Settings.Views.Dialogs.FeedbackDialog(false));
    }

    private void ComplaintItem_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        (TopLevel.GetTopLevel(this) as SettingsWindow)?.ShowSettingsDialog(new JalviRa.UI.Settings.Views.Dialogs.FeedbackDialog(true));
    }

    private void AgreementItem1_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        if (_userAgreementUrl != null)
        {
            try
            {
                // UseShellExecute lets the operating system's default handler open the URL;
                // without it, Process.Start would try to run the URL as an executable.
                Process.Start(new ProcessStartInfo(_userAgreementUrl) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Log.Error("[AboutPage] OpenAgreement error. ", ex);
            }
        }
        else
        {
            Log.Warn("[AboutPage] Agreement Url is null");
        }
    }

    private void AgreementItem2_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        if (_privacyPolicyUrl != null)
        {
            try
            {
                Process.Start(new ProcessStartInfo(_privacyPolicyUrl) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Log.Error("[AboutPage] OpenAgreement error. ", ex);
            }
        }
        else
        {
            Log.Warn("[AboutPage] Agreement Url is null");
        }
    }

    private void AgreementItem3_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        if (_personalInformationProcessingRulesUrl != null)
        {
            try
            {
                Process.Start(new ProcessStartInfo(_personalInformationProcessingRulesUrl) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Log.Error("[AboutPage] OpenAgreement error. ", ex);
            }
        }
        else
        {
            Log.Warn("[AboutPage] Agreement Url is null");
        }
    }

    /// <summary>
    /// Copies the displayed serial number; when the text is empty nothing happens. The clipboard
    /// write is not awaited, and the toast appears even when there is no top level or clipboard to
    /// write to.
    /// </summary>
    private void SNItem_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        var sn = ComputingModuleSNTextBlock.Text;
        if (!string.IsNullOrEmpty(sn))
        {
            TopLevel.GetTopLevel(this)?.Clipboard?.SetTextAsync(sn);
            new UI.SideBars.Views.Dialogs.ToastWindow("复制成功", Apis.Services.SideBarActions.TipColor.Blue).Show();
        }
    }

    private void IPItem_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        var ip = ComputingModuleIPTextBlock.Text;
        if (!string.IsNullOrEmpty(ip))
        {
            TopLevel.GetTopLevel(this)?.Clipboard?.SetTextAsync(ip);
            new UI.SideBars.Views.Dialogs.ToastWindow("复制成功", Apis.Services.SideBarActions.TipColor.Blue).Show();
        }
    }

    /// <summary>
    /// Runs only when the feature switch is on: it subscribes to status changes and refreshes the
    /// panel at once from the current agent info.
    /// </summary>
    public void OnEnter()
    {
        if (ClientEdition.Current.FeatureSwitches.UseSeewoAI)
        {
            var seewoAIService = Container.Current.EnsureGet<ISeewoAIService>();
            seewoAIService.ActivationSourceStatusChanged += AboutPage_ActivationSourceStatusChanged;
            _ = ShowComputingModuleItem(seewoAIService.CCSAgentInfo);
        }
    }

    /// <summary>
    /// Unsubscribes the handler added in OnEnter and hides the panel, so the next OnEnter starts
    /// hidden until fresh data arrives.
    /// </summary>
    public void OnLeave()
    {
        if (ClientEdition.Current.FeatureSwitches.UseSeewoAI)
        {
            Container.Current.EnsureGet<ISeewoAIService>().ActivationSourceStatusChanged -= AboutPage_ActivationSourceStatusChanged;
            ComputingModuleGrid.IsVisible = false;
        }
    }
}
