/*
 * Code-behind for a side-bar panel that drives an observation session through its view model and
 * reflects the session state in the UI. The constructor that takes a view model stores it as the
 * DataContext and subscribes to its start, stop, reset and account events, which are marshalled to
 * the UI thread to start or stop the microphone visualizer and resize the root panel with an
 * animated height. On one hardware model it also registers a handler that intercepts
 * channel-switch notifications while an observation runs and asks the user before ending it. The
 * remaining handlers forward button and pointer events to view-model calls.
 */
using System;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Animation.Easings;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Threading;
using Sytazo.Mcu;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.EasiObservation;
using JalviRa.UI.SideBars.ViewModels.EasiObservation;
using JalviRa.UI.SideBars.Views.Dialogs;
using JalviRa.UI.Utils;
using JalviRa.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalviRa.UI.SideBars.Views.SideModules;

public partial class EasiObservationView : UserControl
{
    /// <summary>
    /// Set only by the view-model constructor; every handler below dereferences it.
    /// </summary>
    private readonly EasiObservationViewModel _viewModel;

    /// <summary>
    /// Defaults to an opaque brush with RGB 44, 48, 56.
    /// </summary>
    public static readonly StyledProperty<SolidColorBrush> InnerBackgroundProperty =
        AvaloniaProperty.Register<EasiObservationView, SolidColorBrush>(nameof(InnerBackground),
            new SolidColorBrush(Color.FromArgb(0xFF, 44, 48, 56)));
    /// <summary>
    /// UI 显示问颜色
    /// </summary>
    public SolidColorBrush InnerBackground
    {
        // Read through the styled property so styles and bindings can override the default.
        get => GetValue<SolidColorBrush>(InnerBackgroundProperty);
        set => SetValue(InnerBackgroundProperty, value);
    }

    public static readonly StyledProperty<bool> IsInSimpleModeProperty =
        AvaloniaProperty.Register<EasiObservationView, bool>(nameof(IsInSimpleMode), false);
    /// <summary>
    /// 是否处于简略模式
    /// </summary>
    public bool IsInSimpleMode
    {
        get => GetValue<bool>(IsInSimpleModeProperty);
        set => SetValue(IsInSimpleModeProperty, value);
    }

    /// <summary>
    /// 课堂智能反馈系统的错误码转为提示文字
    /// </summary>
    public static FuncValueConverter<int, string> ErrorCodeToMessageConverter { get; } = new(code => ErrorMessageHelper.GetErrorMessageByErrorCode(code));

    public EasiObservationView()
    {
        InitializeComponent();
        // The button templates and the zoom icon come from the code-built part of this view.
        Styles.Add(new Style(x => x.OfType<Button>()) { Setters = { new Setter(TemplateProperty, new FuncControlTemplate(CreateContentPresenterTemplate)) } });
        Styles.Add(new Style(x => x.OfType<Button>().Class("OnlyText")) { Setters = { new Setter(TemplateProperty, new FuncControlTemplate(CreateRoundedTextTemplate)) } });
        Styles.Add(new Style(x => x.OfType<Button>().Class("Centered")) { Setters = { new Setter(TemplateProperty, new FuncControlTemplate(CreateCenteredContentTemplate)) } });
        ZoomInImage.Source = CreateZoomInIcon();
    }

    /// <summary>
    /// Chains to the parameterless constructor so InitializeComponent has created the named
    /// controls before they are used here.
    /// </summary>
    public EasiObservationView(EasiObservationViewModel viewModel) : this()
    {
        _viewModel = viewModel;
        DataContext = viewModel;

        if (_viewModel.IsLiteTag)
        {
            ReadyTextBlock.Text = "课堂智能反馈系统 Lite 准备就绪";
        }

        // Registers the channel-switch handler before the event subscriptions; it reads
        // _viewModel, so the field must already be assigned.
        HandleFlow();

        _viewModel.ObservationStarted += (sender, args) =>
        {
            // View-model events may be raised off the UI thread, so control work is posted to the
            // dispatcher.
            Dispatcher.UIThread.InvokeAsync(() => MicrophoneVisualizer.Start());
        };

        _viewModel.ObservationStopped += (sender, args) =>
        {
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                MicrophoneVisualizer.Stop();
                // Collapses the panel to 118 after a stop; reset and account switch below shrink
                // it further to 80.
                RootPanel.Height = 118;
            });
        };

        _viewModel.ObservationReset += (sender, args) =>
        {
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                RootPanel.Height = 80;
            });
        };

        _viewModel.AccountSwitched += (sender, args) =>
        {
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                RootPanel.Height = 80;
            });
        };

        // Assigned after all setup, so every later RootPanel.Height change animates linearly over
        // 300 ms instead of jumping.
        var transitions = new Transitions
        {
            new DoubleTransition
            {
                Property = HeightProperty,
                Duration = TimeSpan.FromMilliseconds(300),
                Easing = new LinearEasing()
            }
        };
        RootPanel.Transitions = transitions;
    }

    private void HandleFlow()
    {
        // Only when the hardware recognizer reports the CB product model is the interception
        // handler registered at all.
        if (HardwareRecognizer.Gen7ProductModel is Generation7ProductModel.CB)
        {
            JalviRa.Apis.Esb.UdiClient.AddHandler("/v1/source/change/intercept/notify", content =>
            {
                // Notifications arriving while no observation is running are dropped without a
                // prompt.
                if (_viewModel.ObservationStatus != EasiObservationStatus.Observating)
                {
                    return;
                }

                Log.Info($"[EasiObservation] 收到通道切换Udi消息 {content}");
                try
                {
                    // Expects a JSON object with a source field; a non-object payload is ignored,
                    // and a parse error lands in the catch below.
                    if (JsonConvert.DeserializeObject(content) is JObject jObject)
                    {
                        var source = jObject["source"]?.ToString();
                        if (string.IsNullOrEmpty(source))
                        {
                            Log.Error("[EasiObservation] 无法解析即将切换的通道");
                            return;
                        }

                        // The dialog is a control, so it is created and awaited on the UI thread
                        // rather than in the notification callback.
                        Dispatcher.UIThread.InvokeAsync(async () =>
                        {
                            var dlg = new EasiObservationConfirmDialog("切换通道会导致课堂智能反馈结束采集，确认切换吗？", "切换并结束采集", "暂不切换");
                            await dlg.ShowAsync();
                            if (dlg.ClickNormal)
                            {
                                Log.Info("[EasiObservation] 切换通道，结束采集");
                                // Re-posts the intercepted switch with ignoreInterception set,
                                // e.g. source "HDMI1" becomes {"source":"HDMI1",
                                // "ignoreInterception":true}, so the switch is not intercepted
                                // again.
                                JalviRa.Apis.Esb.UdiClient.PostAsync("/v1/source/change",
                                    $$"""{"source":"{{source}}", "ignoreInterception":true}""");
                                // Ends the observation after the switch request is posted; the
                                // confirmed path then reports its own event name.
                                _viewModel.End();
                                // 上报
                                EasiObservationCollection.Report("pc_end_channel_switch");
                            }
                            else
                            {
                                // 上报
                                EasiObservationCollection.Report("pc_channel_switch_continue");
                            }
                        });
                    }
                }
                catch (Exception e)
                {
                    Log.Error("[EasiObservation] 解析通道消息失败", e);
                }
            });
        }
    }

    public void OnVisible()
    {
        // The visualizer is restarted only for a running observation, since OnHidden stopped it
        // unconditionally.
        if (_viewModel.ObservationStatus == EasiObservationStatus.Observating)
        {
            MicrophoneVisualizer.Start();
        }

        _viewModel.OnVisible();
    }

    public void OnHidden()
    {
        MicrophoneVisualizer.Stop();
        // Both exit confirmation flags are cleared on hide so neither dialog is still open when
        // the panel is shown again.
        _viewModel.IsShowNormalExitConfirmDialog = false;
        _viewModel.IsShowSsoExitConfirmDialog = false;
    }

    private void LoginedPanel_OnPointerReleased(object sender, PointerReleasedEventArgs e)
    {
        // Logging out is blocked while an observation is running.
        if (_viewModel.ObservationStatus == EasiObservationStatus.Observating)
        {
            return;
        }

        _viewModel.ShowLogoutConfirm();
    }

    private void RetryButton_OnClick(object sender, RoutedEventArgs e)
    {
        // Prepare is called with true for a user-triggered retry.
        _viewModel.Prepare(true);
    }

    private void StartButton_OnClick(object sender, RoutedEventArgs e)
    {
        _viewModel.Start();
    }

    private void RefreshQrButton_OnClick(object sender, RoutedEventArgs e)
    {
        _viewModel.RefreshQrCode();
    }

    private void EndButton_OnClick(object sender, RoutedEventArgs e)
    {
        _viewModel.End();
        // 上报
        EasiObservationCollection.Report("pc_end_click");
    }

    private void CancelButton_OnClick(object sender, RoutedEventArgs e)
    {
        _viewModel.IsShowNormalExitConfirmDialog = false;
    }

    private void ExitButton_OnClick(object sender, RoutedEventArgs e)
    {
        _viewModel.IsShowNormalExitConfirmDialog = false;
        // The normal exit passes false, the same as the SSO option that exits only this module.
        _viewModel.LogoutAndTryLoginWithBlackList(false);
    }

    private void ExitEasiObservationOnlyButton_OnClick(object sender, RoutedEventArgs e)
    {
        _viewModel.IsShowSsoExitConfirmDialog = false;
        _viewModel.LogoutAndTryLoginWithBlackList(false);
    }

    private void ExitAllVelsatecAppsButton_OnClick(object sender, RoutedEventArgs e)
    {
        _viewModel.IsShowSsoExitConfirmDialog = false;
        // Only this option passes true, which the name ties to exiting all the apps.
        _viewModel.LogoutAndTryLoginWithBlackList(true);
    }

    private void QrImageGrid_OnPointerReleased(object sender, PointerReleasedEventArgs e)
    {
        // Opens the enlarged QR code; closing it is left to the view model or bindings.
        _viewModel.ShowExpandedQrCodeImage = true;
    }
}
