/*
 * Runs the activation flow for the AI feature held in DataContext as an ActivateItem: an
 * environment check first, then entry of an activation code, or an error panel when the check
 * fails. EnvironmentTestGrid, InputActivateCodeGrid and ErrorGrid act as exclusive states, and
 * StartActivate, GoToErrorView and GoToInputActivateCodeView switch between them. The item's Key
 * chooses which environment check runs and which analytics event names are reported. Each
 * StartActivate creates a CancellationTokenSource that CancelActivate cancels; a cancelled run
 * returns without changing panels or reporting. The code is typed into four five-character boxes,
 * which move focus between each other and are joined when Activate is clicked.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Platform;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using Sytazo.Net.WebServices.EventReport.Models;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.DeviceInformation;
using JalviRa.Apis.Services.Foundation.FridayConfig;
using JalviRa.Apis.Services.SeewoAI;
using JalviRa.Apis.Services.SeewoAI.EnvironmentTest;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.UI.Settings.ViewModels;
using JalviRa.UI.Settings.Views.Pages;
using JalviRa.UI.SideBars.ViewModels.EasiObservation;
using JalviRa.UI.SideBars.Views.Dialogs;
using JalviRa.Utils;
using SeewoAiServiceClient.Models;

namespace JalviRa.UI.Settings.Views.Activate;

/// <summary>
/// ActivatingView.xaml 的交互逻辑
/// </summary>
public partial class ActivatingView : UserControl
{
    /// <summary>
    /// Restarted by each StartActivate and stopped only when a check finishes without cancellation,
    /// so the cancel and back handlers read a time that is still growing while a check runs.
    /// </summary>
    private readonly Stopwatch _activateStopwatch = new();
    /// <summary>
    /// Holds the source of the most recent StartActivate run, and CancelActivate cancels only that
    /// one; it stays null until the first run.
    /// </summary>
    private CancellationTokenSource? _cancellationTokenSource;

    public ActivatingView()
    {
        InitializeComponent();

        // 设计器给一个默认值
        if (Design.IsDesignMode)
        {
            // In design mode the second item of the designer's default list becomes the
            // DataContext, so the designer renders a single activation item.
            DataContext = ActivateViewModel.GetDefaultForDesigner().ActivateItems[1];
        }
    }

    /// <summary>
    /// 开始激活
    /// </summary>
    public async void StartActivate()
    {
        // Shows only the checking panel and resets the tip text, which OnActivateStep may replace
        // later in the same run.
        EnvironmentTestGrid.IsVisible = true;
        InputActivateCodeGrid.IsVisible = false;
        ErrorGrid.IsVisible = false;
        EnvironmentTestTipTextBlock.Text = "正在进行环境检测中...(本次环境检测预计耗时1分钟）";

        _activateStopwatch.Restart();

        // A local copy is kept so that the cancellation test after the await checks this run's
        // source, even if a later StartActivate has replaced the field.
        var cancellationTokenSource = new CancellationTokenSource();
        _cancellationTokenSource = cancellationTokenSource;

        // A result code is converted to a result here. UnknownItemKey stays in place when Key is
        // null or matches none of the three cases, and that run then ends in the error panel.
        EnvironmentTestResult environmentTestResult = EnvironmentTestResultCode.UnknownItemKey;
        var item = DataContext as ActivateItem;
        try
        {
            // Key picks one of three environment checks. Each one receives OnActivateStep as its
            // progress callback and this run's token.
            switch (item?.Key)
            {
                case "easiinsight":
                    environmentTestResult = await Container.Current.EnsureGet<IEnvironmentTester>().CheckClassObservationEnvironment(OnActivateStep, cancellationTokenSource.Token);
                    break;

                case "EasiScreenPerception":
                    environmentTestResult = await Container.Current.EnsureGet<IEnvironmentTester>().CheckAITeachingEnvironment(OnActivateStep, cancellationTokenSource.Token);
                    break;

                case "easicare":
                    environmentTestResult = await Container.Current.EnsureGet<IEnvironmentTester>().CheckAIEvaluationEnvironment(OnActivateStep, cancellationTokenSource.Token);
                    break;

            }
        }
        catch (Exception exception)
        {
            // Any exception, including one caused by cancellation, becomes OtherException. A
            // cancelled run is still caught by the test below before anything is reported.
            environmentTestResult = EnvironmentTestResultCode.OtherException;
            Log.Error("[ActivatingView] EnvironmentTest exception", exception);
        }

        // After a cancel the panels, the stopwatch and the analytics are left untouched; the
        // caller that cancelled handles navigation.
        if (cancellationTokenSource.IsCancellationRequested)
        {
            return;
        }

        _activateStopwatch.Stop();
        // Duration is sent in seconds, for example about 60.0 after the expected one-minute check.
        var eventParamDictionary = AIActivateReportHelper.GetEventParamDictionary();
        eventParamDictionary["detection_duration"] = _activateStopwatch.Elapsed.TotalSeconds;
        // Only NoProblem leads to code entry. A pass reports one event per key; an unknown key
        // reports nothing but still ends in the error branch, because its code is UnknownItemKey.
        if (environmentTestResult.Code == EnvironmentTestResultCode.NoProblem)
        {
            switch (item?.Key)
            {
                case "easiinsight":
                    EventReportAction.ReportEvent("settings_2_system_ai_feedback_detection_pass", eventParamDictionary);
                    break;

                case "EasiScreenPerception":
                    EventReportAction.ReportEvent("settings_2_system_ai_teaching_detection_pass", eventParamDictionary);
                    break;

                case "easicare":
                    EventReportAction.ReportEvent("settings_2_system_ai_student_detection_pass", eventParamDictionary);
                    break;
            }
            GoToInputActivateCodeView();
        }
        else
        {
            eventParamDictionary["detection_error_code"] = _activateStopwatch.Elapsed.TotalSeconds;
            // The error branch reports the per-key detection_error event. An unknown key reports
            // no event here but still reaches GoToErrorView.
            switch (item?.Key)
            {
                case "easiinsight":
                    EventReportAction.ReportEvent("settings_2_system_ai_feedback_detection_error", eventParamDictionary);
                    break;

                case "EasiScreenPerception":
                    EventReportAction.ReportEvent("settings_2_system_ai_teaching_detection_error", eventParamDictionary);
                    break;

                case "easicare":
                    EventReportAction.ReportEvent("settings_2_system_ai_student_detection_error", eventParamDictionary);
                    break;
            }

            // Logs both the main code and SubErrorCode, because GetErrorText shows only text
            // derived from them.
            Log.Error($"[ActivatingView] active failed. Code: {environmentTestResult.Code}. SubCode: {environmentTestResult.SubErrorCode}");
            GoToErrorView(environmentTestResult);
        }
    }

    private void GoToErrorView(EnvironmentTestResult result)
    {
        // Switches to the error panel and hides the other two.
        EnvironmentTestGrid.IsVisible = false;
        InputActivateCodeGrid.IsVisible = false;
        ErrorGrid.IsVisible = true;

        ErrorTextRun.Text = GetErrorText(result);
        // Both links are hidden first, so a previous error's details link or update link cannot
        // remain visible.
        GoToUpdateTextBlock.IsVisible = false;
        ShowDetailsTextBlock.IsVisible = false;
        // The details link appears only when ErrorDetails is non-null and non-empty; with null,
        // ?.Count gives null, and null > 0 is false.
        if (result.ErrorDetails?.Count > 0)
        {
            ShowDetailsTextBlock.IsVisible = true;
            // Each detail goes on its own line. This is the text the details flyout shows.
            ErrorDetailTextBlock.Text = string.Join(Environment.NewLine, result.ErrorDetails);
        }

        // The update link is shown only for the four codes about the PC software version or the
        // helper's state, where running the upgrade helper is the remedy.
        GoToUpdateTextBlock.IsVisible = result.Code switch
        {
            EnvironmentTestResultCode.GetPCSoftwareVersionFailed or
                EnvironmentTestResultCode.PCSoftwareVersionTooLow or
                EnvironmentTestResultCode.HelperNotStart or
                EnvironmentTestResultCode.HelperStatusAbnormal => true,
            _ => false
        };
    }

    private string GetErrorText(EnvironmentTestResult result)
    {
        // Builds the message as ErrorCodeText, a dash and a description. Arms are tried in order,
        // so the when guards on SubErrorCode must come before the plain WebcamVersionTooLow arm: a
        // TooLow code with a subcode other than Student or Teacher gets the generic camera text.
        // WebcamVersionEmpty with any other subcode falls through to the default, which is
        // ErrorCodeText alone, or an empty string when that is null. ExceptionDuringTestClass
        // takes its description from ErrorMessageHelper, keyed by SubErrorCode.
        return result.Code switch
        {
            EnvironmentTestResultCode.NotBindingSchool => $"{result.ErrorCodeText}-管家未绑定学校代码",
            EnvironmentTestResultCode.CheckSchoolBindingFailed => $"{result.ErrorCodeText}-管家服务异常",
            EnvironmentTestResultCode.CheckPCNetworkBad => $"{result.ErrorCodeText}-学校网络异常",
            EnvironmentTestResultCode.GetComputingDeviceTypeFailed => $"{result.ErrorCodeText}-算力设备掉线",
            EnvironmentTestResultCode.GetIwbInfoFailed => $"{result.ErrorCodeText}-获取IWB型号失败",
            EnvironmentTestResultCode.GetIwbCameraInfoFailed => $"{result.ErrorCodeText}-获取一体机摄像头版本失败",
            EnvironmentTestResultCode.GetVersionRequirementsFailed => $"{result.ErrorCodeText}-软（固）件版本获取失败",
            EnvironmentTestResultCode.ParseVersionRequirementsFailed => $"{result.ErrorCodeText}-软（固）件版本获取失败",
            EnvironmentTestResultCode.PCSoftwareVersionTooLow => $"{result.ErrorCodeText}-软件版本过低",
            EnvironmentTestResultCode.GetPCSoftwareVersionFailed => $"{result.ErrorCodeText}-软件版本过低",
            EnvironmentTestResultCode.IWBCameraVersionTooLow => $"{result.ErrorCodeText}-摄像头版本过低",
            EnvironmentTestResultCode.GetComputingDeviceSoftwareVersionFailed => $"{result.ErrorCodeText}-检测算力盒子版本失败",
            EnvironmentTestResultCode.ComputingDeviceSoftwareVersionTooLow => $"{result.ErrorCodeText}-算力盒子版本过低",
            EnvironmentTestResultCode.WebcamVersionEmpty when result.SubErrorCode == EnvironmentTestResult.SubWebcamType.Student =>
                $"{result.ErrorCodeText}-学生机掉线",
            EnvironmentTestResultCode.WebcamVersionEmpty when result.SubErrorCode == EnvironmentTestResult.SubWebcamType.Teacher =>
                $"{result.ErrorCodeText}-教师机掉线",
            EnvironmentTestResultCode.WebcamVersionTooLow when result.SubErrorCode == EnvironmentTestResult.SubWebcamType.Student =>
                $"{result.ErrorCodeText}-SC12S/SC16S摄像头版本过低",
            EnvironmentTestResultCode.WebcamVersionTooLow when result.SubErrorCode == EnvironmentTestResult.SubWebcamType.Teacher =>
                $"{result.ErrorCodeText}-TC15/TC16摄像头版本过低",
            EnvironmentTestResultCode.WebcamVersionTooLow =>
                $"{result.ErrorCodeText}-算力模块上的摄像头版本过低",
            EnvironmentTestResultCode.CheckComputingDeviceNetworkFailed => $"{result.ErrorCodeText}-算力盒子网络检测失败",
            EnvironmentTestResultCode.ComputingDeviceNetworkBad => $"{result.ErrorCodeText}-学校网络异常",
            EnvironmentTestResultCode.ExceptionDuringTestClass => $"{result.ErrorCodeText}-{ErrorMessageHelper.GetErrorMessageByErrorCode(result.SubErrorCode, true)}",
            EnvironmentTestResultCode.CheckClassEffectiveFailed => $"{result.ErrorCodeText}-报告生成失败",
            EnvironmentTestResultCode.CheckClassEffectiveBad => $"{result.ErrorCodeText}-报告生成失败",
            EnvironmentTestResultCode.CheckClassEffectiveTimeout => $"{result.ErrorCodeText}-报告生成失败",
            _ => result.ErrorCodeText ?? "",
        };
    }

    private void GoToInputActivateCodeView()
    {
        // Shows code entry and hides any earlier activation error.
        EnvironmentTestGrid.IsVisible = false;
        InputActivateCodeGrid.IsVisible = true;
        ErrorGrid.IsVisible = false;
        InputActivateCodeErrorTextBlock.IsVisible = false;

        // All four boxes are cleared so that a code from an earlier attempt cannot be resubmitted.
        ActivateCodeTextBox1.Text = string.Empty;
        ActivateCodeTextBox2.Text = string.Empty;
        ActivateCodeTextBox3.Text = string.Empty;
        ActivateCodeTextBox4.Text = string.Empty;

        // Focus is posted to the dispatcher so it runs after the current work, when the newly
        // shown grid can take focus.
        Dispatcher.UIThread.Post(() => ActivateCodeTextBox1.Focus());
    }

    /// <summary>
    /// Progress callback from the environment check. Every step is logged, but only RunTestClass
    /// changes the tip, and only while the checking panel is still visible.
    /// </summary>
    private void OnActivateStep(EnvironmentTestStep step)
    {
        Log.Info($"[ActivatingView] OnActivateStep {step}");

        if (EnvironmentTestGrid.IsVisible && step == EnvironmentTestStep.RunTestClass)
        {
            EnvironmentTestTipTextBlock.Text = "报告录制分析中，请朗读3遍静夜思，以保证声音有效输入（本次录制分析预计耗时9分钟）";
        }
    }

    private void CancelButton_Click(object? sender, RoutedEventArgs e)
    {
        // The page is looked up before cancelling, then the view returns to the list. The cancel
        // event carries the time elapsed so far.
        var v = this.FindAncestorOfType<ActivatePage>();
        CancelActivate();
        v?.GoToList();

        //埋点
        var eventParamDictionary = AIActivateReportHelper.GetEventParamDictionary();
        eventParamDictionary["detection_duration"] = _activateStopwatch.Elapsed.TotalSeconds;
        switch ((DataContext as ActivateItem)?.Key)
        {
            case "easiinsight":
                EventReportAction.ReportEvent("settings_2_system_ai_feedback_detection_cancel_click", eventParamDictionary);
                break;

            case "EasiScreenPerception":
                EventReportAction.ReportEvent("settings_2_system_ai_teaching_detection_cancel_click", eventParamDictionary);
                break;

            case "easicare":
                EventReportAction.ReportEvent("settings_2_system_ai_student_detection_cancel_click", eventParamDictionary);
                break;

        }
    }

    /// <summary>
    /// Fills in the school code and device SN once the view loads. Either value shows "--" when it
    /// cannot be obtained.
    /// </summary>
    private async void ActivatingView_Loaded(object? sender, RoutedEventArgs e)
    {
        var hasSchoolCode = false;
        // 初始化学校代码和设备 SN 码
        try
        {
            // The school code is used only when the result succeeds and the code is non-empty. A
            // failed result logs its own Exception, and a thrown exception is caught separately;
            // both leave hasSchoolCode false.
            var schoolInfoResult = await new SchoolInfoManager().GetSchoolInfoAsync();
            if (schoolInfoResult.IsSuccess)   
            {
                var schoolCode = schoolInfoResult.Value.Value.SchoolCode;
                if (!string.IsNullOrEmpty(schoolCode))
                {
                    hasSchoolCode = true;
                    SchoolCodeTextBlock.Text = schoolCode;
                }
            }
            else
            {
                Log.Error("[ActivatingView] GetSchoolInfoAsync error.", schoolInfoResult.Exception);
            }
        }
        catch (Exception exception)
        {
            Log.Error("[ActivatingView] GetSchoolInfoAsync error", exception);
        }

        if (!hasSchoolCode)
        {
            SchoolCodeTextBlock.Text = "--";
        }

        // A null or empty SN from the AI service is shown as "--".
        var sn = Container.Current.EnsureGet<ISeewoAIService>().AIDeviceSN;
        SNTextBlock.Text = string.IsNullOrEmpty(sn) ? "--" : sn;
    }

    private void HelpPanel_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        // The FAQ click is reported before the help page opens, so the event is sent even if
        // opening fails.
        var eventParamDictionary = AIActivateReportHelper.GetEventParamDictionary();
        switch ((DataContext as ActivateItem)?.Key)
        {
            case "easiinsight":
                EventReportAction.ReportEvent("settings_2_system_ai_feedback_detection_faq_click", eventParamDictionary);
                break;

            case "EasiScreenPerception":
                EventReportAction.ReportEvent("settings_2_system_ai_teaching_detection_faq_click", eventParamDictionary);
                break;

            case "easicare":
                EventReportAction.ReportEvent("settings_2_system_ai_student_detection_faq_click", eventParamDictionary);
                break;
        }
       
        try
        {
            // UseShellExecute is required for the operating system to open a web address with its
            // default handler. A failure is logged and nothing is shown to the user.
            Process.Start(new ProcessStartInfo("https://help.vendor.example/activation-faq") { UseShellExecute = true });
        }
        catch (Exception exception)
        {
            Log.Error("[ActivatingView] OpenHelp error. ", exception);
        }
    }

    /// <summary>
    /// Does nothing if no run has started. StartActivate notices the cancellation after its await
    /// and returns without moving to another panel.
    /// </summary>
    public void CancelActivate()
    {
        Log.Info("[ActivatingView] CancelActivate");
        _cancellationTokenSource?.Cancel();
    }

    /// <summary>
    /// The box holding the start of the code moves focus forward after five characters. It has no
    /// backward step because it is the first box.
    /// </summary>
    private void TextBox1_TextChanged(object? sender, TextChangedEventArgs e)
    {
        if (sender is TextBox t1)
        {
            if (t1.Text?.Length == 5)
            {
                ActivateCodeTextBox2.Focus();
            }
        }

        CheckIsEnableActivateButton();
    }

    /// <summary>
    /// A full middle box moves focus forward and selects the next box's text, so typing replaces
    /// it. Emptying the box moves focus back.
    /// </summary>
    private void TextBox2_TextChanged(object? sender, TextChangedEventArgs e)
    {
        if (sender is TextBox t2)
        {
            if (t2.Text?.Length == 5)
            {
                ActivateCodeTextBox3.Focus();
                ActivateCodeTextBox3.SelectAll();
            }
            else if (t2.Text?.Length == 0)
            {
                ActivateCodeTextBox1.Focus();
            }
        }

        CheckIsEnableActivateButton();
    }

    /// <summary>
    /// Same forward and backward rule as the second box, between boxes two and four.
    /// </summary>
    private void TextBox3_TextChanged(object? sender, TextChangedEventArgs e)
    {
        if (sender is TextBox t3)
        {
            if (t3.Text?.Length == 5)
            {
                ActivateCodeTextBox4.Focus();
                ActivateCodeTextBox4.SelectAll();
            }
            else if (t3.Text?.Length == 0)
            {
                ActivateCodeTextBox2.Focus();
            }
        }

        CheckIsEnableActivateButton();
    }

    /// <summary>
    /// The last box only steps back when it is emptied, because there is no box after it.
    /// </summary>
    private void TextBox4_TextChanged(object? sender, TextChangedEventArgs e)
    {
        if (sender is TextBox t4)
        {
            if (t4.Text?.Length == 0)
            {
                ActivateCodeTextBox3.Focus();
            }
        }

        CheckIsEnableActivateButton();
    }

    /// <summary>
    /// Runs on every edit. It hides the last activation error and keeps the button disabled while a
    /// request is in flight.
    /// </summary>
    private void CheckIsEnableActivateButton()
    {
        InputActivateCodeErrorTextBlock.IsVisible = false;

        if (_isActivating)
        {
            ActivateButton.IsEnabled = false;
            return;
        }

        // Only the length is checked: all four boxes need exactly five characters, for example a
        // 20-character code in total. Null Text gives a null length, so the button stays disabled.
        if (ActivateCodeTextBox1.Text?.Length == 5 &&
            ActivateCodeTextBox2.Text?.Length == 5 &&
            ActivateCodeTextBox3.Text?.Length == 5 &&
            ActivateCodeTextBox4.Text?.Length == 5)
        {
            ActivateButton.IsEnabled = true;
        }
        else
        {
            ActivateButton.IsEnabled = false;
        }
    }

    /// <summary>
    /// True from the moment an activate request is sent until its finally block, so text edits
    /// cannot re-enable the button in between.
    /// </summary>
    private bool _isActivating;

    /// <summary>
    /// Reports the click, then sends the joined code for the item's Key. Success updates the item
    /// and notifies the parent ActivatePage; otherwise the service's error code and message are
    /// shown.
    /// </summary>
    private async void ActivateButton_Click(object? sender, RoutedEventArgs e)
    {
        var item = DataContext as ActivateItem;
        var eventParamDictionary = AIActivateReportHelper.GetEventParamDictionary();
        switch (item?.Key)
        {
            case "easiinsight":
                EventReportAction.ReportEvent("settings_2_system_ai_feedback_code_input_activate_click", eventParamDictionary);
                break;

            case "EasiScreenPerception":
                EventReportAction.ReportEvent("settings_2_system_ai_teaching_code_input_activate_click", eventParamDictionary);
                break;

            case "easicare":
                EventReportAction.ReportEvent("settings_2_system_ai_student_code_input_activate_click", eventParamDictionary);
                break;

        }
        // The four box texts are joined in order with no separator, for example
        // "ABCDE"+"FGHIJ"+"KLMNO"+"PQRST".
        var activateCode = $"{ActivateCodeTextBox1.Text}{ActivateCodeTextBox2.Text}{ActivateCodeTextBox3.Text}{ActivateCodeTextBox4.Text}";
        _isActivating = true;
        ActivateButton.IsEnabled = false;
        InputActivateCodeErrorTextBlock.IsVisible = false;

        try
        {
            // With a null item no request is sent, and the finally block simply re-enables the
            // button.
            if (item is not null)
            {
                var result = await Container.Current.EnsureGet<ISeewoAIService>().Activate(item.Key, activateCode);
                var activationInfo = result.Data?.ActivationInfo;
                // "is true" treats a null Data, a null ActivationInfo or an inactive state all as
                // failure.
                if (activationInfo?.IsActive() is true)
                {
                    item.UpdateFromActivationInfo(activationInfo);
                    // The parent page is told about success before the success event is reported.
                    this.FindAncestorOfType<ActivatePage>()?.OnActivateSuccess(item);
                    switch (item?.Key)
                    {
                        case "easiinsight":
                            EventReportAction.ReportEvent("settings_2_system_ai_feedback_code_input_activate_success", eventParamDictionary);
                            break;

                        case "EasiScreenPerception":
                            EventReportAction.ReportEvent("settings_2_system_ai_teaching_code_input_activate_success", eventParamDictionary);
                            break;

                        case "easicare":
                            EventReportAction.ReportEvent("settings_2_system_ai_student_code_input_activate_success", eventParamDictionary);
                            break;
                    }
                }
                else
                {
                    switch (item?.Key)
                    {
                        case "easiinsight":
                            EventReportAction.ReportEvent("settings_2_system_ai_feedback_code_input_activate_code_error", eventParamDictionary);
                            break;

                        case "EasiScreenPerception":
                            EventReportAction.ReportEvent("settings_2_system_ai_teaching_code_input_activate_code_error", eventParamDictionary);
                            break;

                        case "easicare":
                            EventReportAction.ReportEvent("settings_2_system_ai_student_code_input_activate_code_error", eventParamDictionary);
                            break;
                    }
                    InputActivateCodeErrorTextBlock.IsVisible = true;
                    // The message shows the ErrorCode and Message from the service result, which
                    // may be empty when the call returned no activation info.
                    InputActivateCodeErrorTextBlock.Text = $"激活失败。（错误代码：{result.ErrorCode}-{result.Message}）";
                }
            }
        }
        finally
        {
            // The finally block clears the flag and re-enables the button on success, on failure
            // and when an exception is thrown.
            _isActivating = false;
            ActivateButton.IsEnabled = true;
        }
    }

    private void ShowDetailsTextBlock_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        if (sender is TextBlock textBlock)
        {
            // Opens the flyout attached in markup to the clicked text block, which holds the error
            // details.
            Avalonia.Controls.Primitives.FlyoutBase.ShowAttachedFlyout(textBlock);
        }
    }

    private void GoToUpdateTextBlock_OnPointerPressed(object? sender, PointerPressedEventArgs e)
    {
        // Starts the system upgrade helper. On Windows its path is read from a registry uninstall
        // entry; on Linux it is a fixed path. Failures are logged and shown as an orange toast,
        // while an unsupported OS is only logged.
        if (OperatingSystem.IsWindows())
        {
            try
            {
                // OpenSubKey returns null when the entry does not exist, and key?. then leaves
                // regValue null.
                using var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{0c31423b-ae29-4bab-9ea5-29a2a0c07717}");
                var regValue = key?.GetValue("DisplayIcon") as string;
                // The value must be non-empty, must name an existing file and must end in .exe
                // (ignoring case) before it is started.
                if (!string.IsNullOrEmpty(regValue) && File.Exists(regValue) && regValue.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                {
                    // The working directory is set to the executable's own folder.
                    var process = new ProcessStartInfo(regValue)
                    {
                        UseShellExecute = true,
                        WorkingDirectory = Path.GetDirectoryName(regValue),
                    };

                    Process.Start(process);
                }
                else
                {
                    Log.Warn("[ActivatingView] 打开升级助手失败。升级助手路径无效或不存在。");
                    new ToastWindow("打开升级助手失败", color: TipColor.Orange).Show();
                }
            }
            catch (Exception exception)
            {
                Log.Warn("[ActivatingView] 打开升级助手失败。", exception);
                new ToastWindow("打开升级助手失败", color: TipColor.Orange).Show();
            }

        }
        else if (OperatingSystem.IsLinux())
        {
            // The existence check runs before Process.Start, so a missing helper gets the same
            // toast as a failed start.
            const string executablePath = "/opt/apps/example.vendor.dss.system.upgrade/system_upgrade/system_upgrade";
            if (File.Exists(executablePath))
            {
                try
                {
                    var process = new ProcessStartInfo(executablePath)
                    {
                        UseShellExecute = true,
                        WorkingDirectory = Path.GetDirectoryName(executablePath),
                    };

                    Process.Start(process);
                }
                catch (Exception exception)
                {
                    Log.Warn("[ActivatingView] 打开升级助手失败。", exception);
                    new ToastWindow("打开升级助手失败", color: TipColor.Orange).Show();
                }
            }
            else
            {
                Log.Warn("[ActivatingView] 打开升级助手失败。升级助手路径无效或不存在。");
                new ToastWindow("打开升级助手失败", color: TipColor.Orange).Show();
            }
        }
        else
        {
            // Other operating systems get a log entry only, with no toast.
            Log.Error("[ActivatingView] OpenUpdate error. Not supported OS.");
        }
    }

    /// <summary>
    /// Reports a back click only for the panel that is visible, tested in the order checking,
    /// error, then code entry. Only the checking panel's event includes the duration. It neither
    /// cancels the check nor changes panels.
    /// </summary>
    public void OnGoBack()
    {
        var item = DataContext as ActivateItem;
        var eventParamDictionary = AIActivateReportHelper.GetEventParamDictionary();
        if (EnvironmentTestGrid.IsVisible)
        {
            eventParamDictionary["detection_duration"] = _activateStopwatch.Elapsed.TotalSeconds;
            switch (item?.Key)
            {
                case "easiinsight":
                    EventReportAction.ReportEvent("settings_2_system_ai_feedback_detection_back_click", eventParamDictionary);
                    break;

                case "EasiScreenPerception":
                    EventReportAction.ReportEvent("settings_2_system_ai_teaching_detection_back_click", eventParamDictionary);
                    break;

                case "easicare":
                    EventReportAction.ReportEvent("settings_2_system_ai_student_detection_back_click", eventParamDictionary);
                    break;

            }
        }
        else if (ErrorGrid.IsVisible)
        {
            switch (item?.Key)
            {
                case "easiinsight":
                    EventReportAction.ReportEvent("settings_2_system_ai_feedback_detection_error_back_click", eventParamDictionary);
                    break;

                case "EasiScreenPerception":
                    EventReportAction.ReportEvent("settings_2_system_ai_teaching_detection_error_back_click", eventParamDictionary);
                    break;

                case "easicare":
                    EventReportAction.ReportEvent("settings_2_system_ai_student_detection_error_back_click", eventParamDictionary);
                    break;
            }
        }
        else if (InputActivateCodeGrid.IsVisible)
        {
            switch (item?.Key)
            {
                case "easiinsight":
                    EventReportAction.ReportEvent("settings_2_system_ai_feedback_code_input_back_click", eventParamDictionary);
                    break;

                case "EasiScreenPerception":
                    EventReportAction.ReportEvent("settings_2_system_ai_teaching_code_input_back_click", eventParamDictionary);
                    break;

                case "easicare":
                    EventReportAction.ReportEvent("settings_2_system_ai_student_code_input_back_click", eventParamDictionary);
                    break;
            }
        }
    }
}
