/*
 * Supplies the en-US text for each dotted localization key from one static table, and hands any
 * key it cannot answer to another provider given at construction. Lookups go through the indexer:
 * the table is checked first, then the fallback, and an empty string comes back when neither has
 * the key. Providers can be chained this way, each link asking the next, so a chain ends at a
 * provider whose fallback is null. ImmutableLocalizedValues takes such a provider and forwards its
 * own indexer and IetfLanguageTag straight to it.
 */
using System;
using System.Collections.Generic; // for Dictionary
using System.ComponentModel; // for EditorBrowsableState

namespace dotnetCampus.Localizations
{
    /// <summary>
    /// Hides the class from IntelliSense member lists; the attribute changes nothing at run time,
    /// so lookups behave the same however the class is reached.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class LocalizedStringProvider_EnUs : ILocalizedStringProvider
    {
        /// <summary>
        /// Provider consulted for keys this table lacks or maps to null. It may be null, in which
        /// case such keys resolve to an empty string. It is set only by the constructor. The chain
        /// must end: a fallback that leads back to this instance would make the indexer call itself
        /// without end.
        /// </summary>
        private ILocalizedStringProvider _fallback;

        /// <summary>
        /// Static, so every instance shares one table built once when the type is initialised.
        /// readonly stops the field from being reassigned but does not stop the dictionary from
        /// being changed, and nothing here changes it. The index-initializer form assigns through
        /// the setter, so a repeated key silently keeps its last value instead of throwing as Add
        /// would. Keys use the default string comparer, which is ordinal and case-sensitive:
        /// "Iot.More" matches but "iot.more" does not. This table has no SideBarSettings entries,
        /// so both SideBarSettings keys always go to the fallback.
        /// </summary>
        private readonly static Dictionary<string, string> _strings = new Dictionary<string, string>
        {
            ["Iot.More"] = "More",
            ["MultiScreen.OnlyOneScreenPleasePluginMoreScreen"] = "当前屏幕信号丢失，请接入屏幕信号后正常使用",
            ["ThreeScreen.Clone"] = "左右同屏",
            ["ThreeScreen.Extend"] = "左右扩展",
            ["ThreeScreen.ScreenMode"] = "模式切换",
            ["ThreeScreen.Switcher"] = "调度中心",
            ["ThreeScreen.CrossScreenPlay"] = "跨屏播放",
            ["ThreeScreen.BlackBoard"] = "黑板书写",
            ["EasiNote5.VersionLow"] = "当前希沃白板版本较低，请安装最新版本的希沃白板软件",
            ["EasiNote5.NotFound"] = "未检测到希沃白板，请安装最新版本的希沃白板软件",
            ["EasiNote5C.VersionLow"] = "当前希沃品课黑板版本较低，请安装最新版本的希沃品课软件",
            ["EasiNote5C.NotFound"] = "未检测到希沃品课黑板，请安装最新版本的希沃品课软件",
            ["HalfScreen.EnvironmentErrorCannotHalfScreen"] = "Abnormal environment, HalfScreen Failed!",
            ["Tips.Known"] = "知道了",
            ["Tips.Hint"] = "提示",
            ["Toast.UpToTwentyFourMiniAppsMost"] = "Up to 24 tools can be added",
            ["Toast.UpToFifteenMiniAppsMost"] = "Up to 15 tools can be added",
            ["Toast.RestoreDefaultSuccess"] = "Restore default successfully",
            ["Toast.PinnedThreeAppsMost"] = "Up to 3 apps can be added",
            ["Settings.Update.VersionInformation"] = "Version Infomation",
            ["Settings.Update.CheckForUpdates"] = "Check for updates",
            ["Settings.Update.AssistantNotFound"] = "[Upgrade Assistant] not found, please install first.",
            ["Settings.Tools.RestoreDefault"] = "Restore Default",
            ["Settings.Tools.MoreTools"] = "More tools",
            ["Settings.Tools.AddedTools"] = "Added tools (Up to 15，only works in General Mode)",
            ["Settings.Title"] = "Settings",
            ["Settings.Startup.WindowsDesktop"] = "Windows Desktop",
            ["Settings.Startup.FullScreenLauncher"] = "Full-Screen Launcher",
            ["Settings.Startup.DesktopAssistantAutoStartAtBoot"] = "Desktop Assistant Auto start at boot",
            ["Settings.Startup.DefaultDesktop"] = "Default Desktop at boot",
            ["Settings.Menu.Wallpaper"] = "Wallpaper",
            ["Settings.Menu.Update"] = "Update",
            ["Settings.Menu.Tools"] = "Tools",
            ["Settings.Menu.System"] = "System",
            ["Settings.Menu.Startup"] = "Startup",
            ["Settings.Menu.Sidebar"] = "Sidebar",
            ["Settings.Menu.DisplayMode"] = "Display Mode",
            ["Settings.Menu.DesktopAssistant"] = "Desktop Assistant",
            ["Settings.Menu.BottomBar"] = "Bottom Bar",
            ["Settings.Menu.Apps"] = "Apps",
            ["Settings.Menu.About"] = "About",
            ["Settings.DisplayMode.Simple"] = "Simple",
            ["Settings.DisplayMode.SidebarMode"] = "Sidebar Mode",
            ["Settings.DisplayMode.Sidebar"] = "Sidebar",
            ["Settings.DisplayMode.General"] = "General",
            ["Settings.DisplayMode.FloatCompass"] = "Float Compass",
            ["Settings.BottomBar.WindowsEntry"] = "Windows Entry",
            ["Settings.BottomBar.AllAppsEntry"] = "All apps Entry",
            ["Settings.Apps.RestoreDefault"] = "Restore Default",
            ["Settings.Apps.PinnedApps"] = "Pinned apps (Up to 3，only works in General Mode)",
            ["Settings.Apps.AllApps"] = "All apps",
            ["Settings.About.UserExperiencePlanTip2"] = "About User Experience lmprovement Program",
            ["Settings.About.UserExperiencePlanTip"] = "We will collect general statistics about how you use the products to help us improve our products and services.",
            ["Settings.About.UserExperiencePlan"] = "UserExperiencePlan",
            ["Settings.About.TermsOfService"] = "Terms of Service",
            ["Settings.About.PrivacyPolicy"] = "Privacy Policy",
            ["Settings.About.JoinUserExperiencePlan.Title"] = "User Experience Plan",
            ["Settings.About.JoinUserExperiencePlan.Reject"] = "Reject",
            ["Settings.About.JoinUserExperiencePlan.Accept"] = "Accept",
            ["Settings.About.Feedback"] = "Feedback",
            ["Settings.About.ExitUserExperiencePlan.Title"] = "Quitting User Experience Plan",
            ["Settings.About.ExitUserExperiencePlan.Quit"] = "Quit",
            ["Settings.About.ExitUserExperiencePlan.Cancel"] = "Cancel",
            ["School.Tip.InstallVelsatecServiceFirst"] = "Install VelsatecService First",
            ["School.Bind"] = "Bind School",
            ["ProcessManager.Title"] = "Recents",
            ["ProcessManager.NoRecentApps"] = "No recent apps",
            ["MiniApp.ToAdd"] = "添加",
            ["MiniApp.NoMiniAppsClickRightTopSettings"] = "未添加任何小工具，点击右上角",
            ["MiniApp.WidgetDayLeft"] = "DayLeft",
            ["MiniApp.Upload"] = "Upload",
            ["MiniApp.Unknown"] = "Unknown",
            ["MiniApp.Timer"] = "Timer",
            ["MiniApp.TaskManager"] = "Manager",
            ["MiniApp.SystemMonitor"] = "Monitor",
            ["MiniApp.SystemDesktop"] = "Desktop",
            ["MiniApp.Stopwatch"] = "Stopwatch",
            ["MiniApp.Spotlight"] = "Spotlight",
            ["MiniApp.VelsatecDesktop"] = "VelsatecDesktop",
            ["MiniApp.ScreenShot"] = "Crop",
            ["MiniApp.RunCmd"] = "Run",
            ["MiniApp.RollCall"] = "Roll Call",
            ["MiniApp.Record"] = "Record",
            ["MiniApp.ProgramMinimize"] = "Minimize",
            ["MiniApp.ProgramMaximize"] = "Maximize",
            ["MiniApp.ProgramExit"] = "End Task",
            ["MiniApp.NoiseMeter"] = "Noise Meter",
            ["MiniApp.Metronome"] = "Metronome",
            ["MiniApp.Magnifier"] = "Magnifier",
            ["MiniApp.LuckyRandom"] = "Random",
            ["MiniApp.Keyboard"] = "Keyboard",
            ["MiniApp.HalfScreen"] = "HalfScreen",
            ["MiniApp.FrostScreen"] = "Freeze",
            ["MiniApp.Folder"] = "File Explorer",
            ["MiniApp.Answer"] = "Answer",
            ["MiniApp.Annotation"] = "Mark",
            ["MiniApp.AllApps"] = "All apps",
            ["LocalApp.Unfixed"] = "Unfix App",
            ["LocalApp.Fixed"] = "Fix App",
            ["Handy.Windows"] = "Windows",
            ["Handy.Input"] = "Input",
            ["Handy.Home"] = "Home",
            ["Handy.AllApps"] = "All apps",
            ["EO.ContinueCollect"] = "继续采集",
            ["EO.AccountSwitchSureToContinue"] = "当前希沃白板账号与课堂智能反馈系统不一致，是否继续采集课堂信息？",
            ["EO.Title"] = "EasiObservation",
            ["EO.Tip.UseEasiNoteAppToViewReport"] = "请使用希沃白板APP查看完整课堂报告",
            ["EO.Tip.Teacher"] = "老师",
            ["EO.Tip.SureToLogout"] = "确定退出当前账号？",
            ["EO.Tip.Starting"] = "正在为您开启系统...",
            ["EO.Tip.Start"] = "开启",
            ["EO.Tip.ScanToDownloadEasiNoteAppToViewReport"] = "扫码下载希沃白板APP查看完整课堂报告",
            ["EO.Tip.ScanByWechatToDownload"] = "使用 微信 扫码下载",
            ["EO.Tip.ScanByWechatOrEasiNoteAppToLogin"] = "请使用 微信 或 希沃白板 APP 扫码登录",
            ["EO.Tip.Retry"] = "重试",
            ["EO.Tip.Ready"] = "课堂智能反馈系统准备就绪",
            ["EO.Tip.Preparing"] = "正在为您准备设备环境...",
            ["EO.Tip.NetworkFluctuationDataMayLost"] = "因网络波动，本节课堂数据可能有丢失",
            ["EO.Tip.Login"] = "登录",
            ["EO.Tip.Ending"] = "正在为您结束课程采集...",
            ["EO.Tip.End"] = "结束",
            ["EO.Tip.EasiNoteApp"] = "希沃白板APP",
            ["EO.Tip.CourseDurationLessThanOneMinuteNoReport"] = "录制时长小于1分钟，无法生成课堂报告",
            ["EO.Tip.Collecting"] = "正在采集课程数据...",
            ["EO.Sso.SureToLogoutAllVelsatecApps"] = "是否退出所有希沃应用登录",
            ["EO.Sso.LogoutOnlyEo"] = "仅退出课堂观察",
            ["EO.Sso.LogoutAllVelsatecApps"] = "退出所有应用",
            ["EO.Qrcode.ScannedPleaseConfirm"] = "扫码成功，请确认",
            ["EO.Qrcode.ScanByWechatOrEasiNoteApp"] = "请使用 微信 或 希沃App 扫一扫",
            ["EO.Qrcode.ScanToLoginSuccessfully"] = "扫码登录成功",
            ["EO.Qrcode.ScanToLogin"] = "扫码登录",
            ["EO.Qrcode.NetworkError"] = "网络异常",
            ["EO.Qrcode.LoginFailed"] = "登录失败",
            ["EO.Qrcode.LoadFailed"] = "加载失败",
            ["EO.Qrcode.ClickToRefresh"] = "点击刷新",
            ["EO.Qrcode.BackToScan"] = "返回扫码",
            ["EO.Exit"] = "Exit",
            ["EO.Error.VideoErrorTryContactKeeper"] = "视频服务异常，请联系管理员",
            ["EO.Error.VideoErrorCheckTCCamera"] = "视频服务异常，请检查TC摄像头",
            ["EO.Error.VideoErrorCheckSCCamera"] = "视频服务异常，请检查SC摄像头",
            ["EO.Error.VideoErrorCheckCamera"] = "视频服务异常，请检查摄像头",
            ["EO.Error.TokenExpiredPleaseLoginAgain"] = "登录信息已过期，请重新登录",
            ["EO.Error.TimeoutTryRestart"] = "连接超时，请尝试重启设备",
            ["EO.Error.ServiceErrorTryRestart"] = "服务异常，请尝试重启设备",
            ["EO.Error.ServiceErrorTryContactKeeper"] = "服务异常，请联系管理员",
            ["EO.Error.ServiceErrorInstallVelsatecService"] = "服务异常，请更新希沃管家",
            ["EO.Error.ServiceErrorDataMayLost"] = "服务异常，数据可能丢失",
            ["EO.Error.NoTeacherCameraDataMayLost"] = "未检测到教师机，数据可能丢失",
            ["EO.Error.UnboundSchool"] = "请关联学校后重试",
            ["EO.Error.VelsatecServiceNotInstalled"] = "请安装希沃管家后重试",
            ["EO.Error.ComputeDeviceNotActivated"] = "算力模块服务未激活",
            ["EO.Error.NoComputeDeviceTryContactKeeper"] = "未检测到算力模块，请联系管理员",
            ["EO.Error.NetworkErrorTryLater"] = "未检测到网络，请检查后重试",
            ["EO.Error.MicrophoneErrorTryRestartDevice"] = "麦克风异常，请尝试重启设备",
            ["EO.Error.CourseStopAbnormallyDataMayLost"] = "服务异常结束，课堂数据可能丢失",
            ["EO.Error.CourseStartFailedTryContactKeeper"] = "服务开启失败，请联系管理员",
            ["EO.Error.CourseStartFailedTryAgain"] = "服务开启失败，请重试",
            ["EO.Error.CameraErrorDataMayLost"] = "摄像头服务异常，数据可能丢失",
            ["EO.Error.AudioErrorCheckMicrophone"] = "音频服务异常，请检查麦克风",
            ["EO.Cancel"] = "Cancel",
            ["DesktopFiles.Title"] = "Desktop Files",
            ["Confirm.Tool.SureToRestore"] = "Restore default settings?",
            ["Confirm.Restore"] = "Restore",
            ["Confirm.EO.StopImmediately"] = "Stop now",
            ["Confirm.EO.DelayTime"] = "Delay {0} minutes",
            ["Confirm.EO.CourseDurationOverToStop"] = "The course has lasted {0} minutes，coming to end",
            ["Confirm.Cancel"] = "Cancel",
            ["Confirm.App.SureToRestore"] = "Restore default settings?",
            ["Confirm.App.Remove"] = "Remove",
            ["Confirm.App.AppCantOpenSoRemove"] = "App can't open, remove it?",
            ["App.Title"] = "JalviRa",
            ["App.SideToggleWindow.Title"] = "JalviRaSideButton",
            ["App.Name"] = "JalviRa",
            ["AllApp.Title"] = "All apps",
            ["AllApp.Back"] = "Back",
            ["Activation.Title"] = "Device Validation Assistant",
            ["Activation.Thanks"] = "Thank you for supporting authorized systems!",
            ["Activation.GuidanceTip2.Title"] = "Activate full features",
            ["Activation.GuidanceTip2.Content"] = "Restart the software after installation",
            ["Activation.GuidanceTip1.Title"] = "Get authentication plugin",
            ["Activation.GuidanceTip1.Content"] = "Contact after-sales for brand or Visit official Help Center",
            ["Activation.Guidance"] = "We're unable to verify your device credentials. Don\'t worry, just 2 steps to reactivate.",
            ["Activation.Feedback"] = "FeedBack",
            ["Abroad.Title"] = "Sidebar",
            ["Common.Cancel"] = "Cancel",
            ["QrLogin.QrPanel.Title"] = "Scan to sign in",
            ["QrLogin.QrPanel.Description"] = "Scan the code with your phone to sign in",
            ["QrLogin.QrPanel.ExpiredDescription"] = "The code has expired",
            ["QrLogin.QrPanel.ScannedDescription"] = "Sign-in failed",
            ["QrLogin.QrPanel.CancelledDescription"] = "Network error",
            ["QrLogin.QrPanel.RefreshButton"] = "Refresh",
            ["QrLogin.QrPanel.ConfirmDescription"] = "Scanned, please confirm",
            ["QrLogin.QrPanel.CancelButton"] = "Cancel",
            ["QrLogin.QrPanel.LoginedButton"] = "Signed in",
        };

        /// <summary>
        /// Takes the provider for missing keys. Null is accepted, and with it a missing key yields
        /// an empty string rather than an exception.
        /// </summary>
        public LocalizedStringProvider_EnUs(ILocalizedStringProvider fallback)
        {
            // Stores the fallback without checking it. No other per-instance setup is needed,
            // because the table is static.
            this._fallback = fallback;
        }

        /// <inheritdoc />
        public string IetfLanguageTag { get => "en-US"; }

        /// <inheritdoc />
        public string this[string key]
        {
            // Resolves a key in up to three steps and stops at the first that answers: this table,
            // then the fallback's own indexer, then an empty string. Example with a zh-CN
            // fallback: "Iot.More" returns "More" from this table.
            // "SideBarSettings.Desktop.VelsatecDesktop" is absent here, so the fallback's value is
            // returned instead. An unknown key such as "Foo.Bar", with a null fallback, returns
            // "".
            get
            {
                // TryGetValue throws ArgumentNullException for a null key, so a null key never
                // reaches the fallback. A key stored with a null value counts as missing, so the
                // fallback still gets a chance to supply text.
                if (_strings.TryGetValue(key, out var value) && value != null)
                {
                    // The stored text is returned as is. Entries such as "Confirm.EO.DelayTime"
                    // keep their {0} placeholder, so the caller must format them: string.Format on
                    // "Delay {0} minutes" with 5 gives "Delay 5 minutes".
                    return value;
                }

                // Skipped when no fallback was given, which makes this provider the last link of
                // the chain.
                if (_fallback != null)
                {
                    // Delegates the whole lookup. The fallback applies its own table and then, if
                    // it has one, its own fallback in turn. Whatever it returns, an empty string
                    // included, is passed back unchanged and is not cached here, so repeated
                    // misses repeat the full walk.
                    return _fallback[key];
                }

                // An empty string, rather than null or an exception, signals that no provider in
                // the chain knows the key. Callers cannot tell this apart from a key whose text
                // really is empty, so a typo in a key shows up as blank text rather than as an
                // error.
                return "";
            }
        }
    }
}
