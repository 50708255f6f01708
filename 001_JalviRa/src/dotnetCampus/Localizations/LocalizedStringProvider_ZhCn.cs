/*
 * Maps dotted localization keys to their zh-CN text, held in one static table, and can use a
 * second provider for keys the table cannot answer. The indexer is the only lookup path: table
 * first, then the fallback provider, then an empty string. Because the fallback is itself an
 * ILocalizedStringProvider, providers of different languages can be linked, each asking the next
 * until one answers or the chain ends at a null fallback. ImmutableLocalizedValues receives a
 * provider such as this and passes its indexer and IetfLanguageTag calls straight through.
 */
using System.Collections.Generic; // for Dictionary
using System.ComponentModel; // for EditorBrowsableState

namespace dotnetCampus.Localizations
{
    /// <summary>
    /// Keeps the class out of editor completion lists. Compiled behaviour and accessibility are
    /// unaffected.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class LocalizedStringProvider_ZhCn : ILocalizedStringProvider
    {
        /// <summary>
        /// The next provider to ask when this table has no usable entry. Null is allowed and ends
        /// the chain. It is assigned once in the constructor and never replaced. A fallback that
        /// eventually points back here would make every miss recurse until the stack overflows.
        /// </summary>
        private ILocalizedStringProvider _fallback;

        /// <summary>
        /// One table shared by every instance, filled when the type is first used. The field cannot
        /// be reassigned, and no code here adds to or removes from the dictionary. Because entries
        /// use the ["key"] = value form, a duplicated key overwrites the earlier value without an
        /// error. Matching is exact and case-sensitive. Unlike the en-US table, this one includes
        /// the two SideBarSettings keys, so they resolve here without reaching a fallback.
        /// </summary>
        private readonly static Dictionary<string, string> _strings = new Dictionary<string, string>
        {
            ["Iot.More"] = "更多设备",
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
            ["HalfScreen.EnvironmentErrorCannotHalfScreen"] = "环境异常，无法启动半屏",
            ["Tips.Known"] = "知道了",
            ["Tips.Hint"] = "提示",
            ["Toast.UpToTwentyFourMiniAppsMost"] = "最多添加24个小工具",
            ["Toast.UpToFifteenMiniAppsMost"] = "最多添加15个小工具",
            ["Toast.RestoreDefaultSuccess"] = "恢复默认成功",
            ["Toast.PinnedThreeAppsMost"] = "最多固定3个应用",
            ["SideBarSettings.Desktop.VelsatecDesktop"] = "希沃桌面",
            ["SideBarSettings.Activete.ClassObservation"] = "希沃课堂智能反馈系统",
            ["Settings.Update.VersionInformation"] = "版本信息",
            ["Settings.Update.CheckForUpdates"] = "检查更新",
            ["Settings.Update.AssistantNotFound"] = "[Upgrade Assistant] 未找到，请先安装。",
            ["Settings.Tools.RestoreDefault"] = "恢复默认",
            ["Settings.Tools.MoreTools"] = "更多小工具",
            ["Settings.Tools.AddedTools"] = "已添加小工具（最多添加15个，只在常规模式生效）",
            ["Settings.Title"] = "设置",
            ["Settings.Startup.WindowsDesktop"] = "Windows 桌面",
            ["Settings.Startup.FullScreenLauncher"] = "全屏启动器",
            ["Settings.Startup.DesktopAssistantAutoStartAtBoot"] = "桌面助手开机自启",
            ["Settings.Startup.DefaultDesktop"] = "默认桌面",
            ["Settings.Menu.Wallpaper"] = "壁纸",
            ["Settings.Menu.Update"] = "更新",
            ["Settings.Menu.Tools"] = "小工具",
            ["Settings.Menu.System"] = "系统",
            ["Settings.Menu.Startup"] = "启动",
            ["Settings.Menu.Sidebar"] = "侧边栏",
            ["Settings.Menu.DisplayMode"] = "显示模式",
            ["Settings.Menu.DesktopAssistant"] = "桌面助手",
            ["Settings.Menu.BottomBar"] = "底部栏",
            ["Settings.Menu.Apps"] = "常用应用",
            ["Settings.Menu.About"] = "关于",
            ["Settings.DisplayMode.Simple"] = "极简",
            ["Settings.DisplayMode.SidebarMode"] = "侧边栏模式",
            ["Settings.DisplayMode.Sidebar"] = "侧边栏",
            ["Settings.DisplayMode.General"] = "常规",
            ["Settings.DisplayMode.FloatCompass"] = "悬浮球",
            ["Settings.BottomBar.WindowsEntry"] = "Windows入口",
            ["Settings.BottomBar.AllAppsEntry"] = "全部应用入口",
            ["Settings.Apps.RestoreDefault"] = "恢复默认",
            ["Settings.Apps.PinnedApps"] = "固定应用（最多添加3个，只在常规模式生效）",
            ["Settings.Apps.AllApps"] = "全部应用",
            ["Settings.About.UserExperiencePlanTip2"] = "About User Experience lmprovement Program",
            ["Settings.About.UserExperiencePlanTip"] = "We will collect general statistics about how you use the products to help us improve our products and services.",
            ["Settings.About.UserExperiencePlan"] = "用户体验计划",
            ["Settings.About.TermsOfService"] = "服务条款",
            ["Settings.About.PrivacyPolicy"] = "隐私政策",
            ["Settings.About.JoinUserExperiencePlan.Title"] = "用户体验计划",
            ["Settings.About.JoinUserExperiencePlan.Reject"] = "拒绝",
            ["Settings.About.JoinUserExperiencePlan.Accept"] = "接受",
            ["Settings.About.Feedback"] = "反馈建议",
            ["Settings.About.ExitUserExperiencePlan.Title"] = "退出用户体验计划",
            ["Settings.About.ExitUserExperiencePlan.Quit"] = "退出",
            ["Settings.About.ExitUserExperiencePlan.Cancel"] = "取消",
            ["School.Tip.InstallVelsatecServiceFirst"] = "请先安装希沃管家",
            ["School.Bind"] = "关联学校",
            ["ProcessManager.Title"] = "进程管理",
            ["ProcessManager.NoRecentApps"] = "暂无最近使用的应用",
            ["MiniApp.ToAdd"] = "添加",
            ["MiniApp.NoMiniAppsClickRightTopSettings"] = "未添加任何小工具，点击右上角",
            ["MiniApp.WidgetDayLeft"] = "倒数日",
            ["MiniApp.Upload"] = "上传",
            ["MiniApp.Unknown"] = "未知",
            ["MiniApp.Timer"] = "计时器",
            ["MiniApp.TaskManager"] = "任务管理",
            ["MiniApp.SystemMonitor"] = "系统监视器",
            ["MiniApp.SystemDesktop"] = "系统桌面",
            ["MiniApp.Stopwatch"] = "秒表",
            ["MiniApp.Spotlight"] = "聚光灯",
            ["MiniApp.VelsatecDesktop"] = "希沃桌面",
            ["MiniApp.ScreenShot"] = "截图",
            ["MiniApp.RunCmd"] = "运行",
            ["MiniApp.RollCall"] = "人数统计",
            ["MiniApp.Record"] = "录屏",
            ["MiniApp.ProgramMinimize"] = "窗口收起",
            ["MiniApp.ProgramMaximize"] = "窗口展开",
            ["MiniApp.ProgramExit"] = "窗口退出",
            ["MiniApp.NoiseMeter"] = "大声朗读",
            ["MiniApp.Metronome"] = "节拍器",
            ["MiniApp.Magnifier"] = "放大镜",
            ["MiniApp.LuckyRandom"] = "随机抽选",
            ["MiniApp.Keyboard"] = "键盘",
            ["MiniApp.HalfScreen"] = "降半屏",
            ["MiniApp.FrostScreen"] = "冻屏",
            ["MiniApp.Folder"] = "文件夹",
            ["MiniApp.Answer"] = "答题",
            ["MiniApp.Annotation"] = "批注",
            ["MiniApp.AllApps"] = "全部应用",
            ["LocalApp.Unfixed"] = "取消固定",
            ["LocalApp.Fixed"] = "固定应用",
            ["Handy.Windows"] = "Windows",
            ["Handy.Input"] = "输入源",
            ["Handy.Home"] = "Home",
            ["Handy.AllApps"] = "全部应用",
            ["EO.ContinueCollect"] = "继续采集",
            ["EO.AccountSwitchSureToContinue"] = "当前希沃白板账号与课堂智能反馈系统不一致，是否继续采集课堂信息？",
            ["EO.Title"] = "课堂智能反馈系统",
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
            ["EO.Exit"] = "退出",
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
            ["EO.Cancel"] = "取消",
            ["DesktopFiles.Title"] = "桌面文件",
            ["Confirm.Tool.SureToRestore"] = "恢复默认设置?",
            ["Confirm.Restore"] = "恢复",
            ["Confirm.EO.StopImmediately"] = "立即结束",
            ["Confirm.EO.DelayTime"] = "延时{0}分钟",
            ["Confirm.EO.CourseDurationOverToStop"] = "本节课已采集 {0} 分钟，即将为您结束",
            ["Confirm.Cancel"] = "取消",
            ["Confirm.App.SureToRestore"] = "恢复默认设置?",
            ["Confirm.App.Remove"] = "移除",
            ["Confirm.App.AppCantOpenSoRemove"] = "无法打开该应用，是否移除固定",
            ["App.Title"] = "希沃侧边栏",
            ["App.SideToggleWindow.Title"] = "希沃侧边栏侧边按钮",
            ["App.Name"] = "侧边栏",
            ["AllApp.Title"] = "全部应用",
            ["AllApp.Back"] = "返回",
            ["Activation.Title"] = "设备验证助手",
            ["Activation.Thanks"] = "感谢您支持授权系统！",
            ["Activation.GuidanceTip2.Title"] = "激活全部功能",
            ["Activation.GuidanceTip2.Content"] = "安装后重启软件",
            ["Activation.GuidanceTip1.Title"] = "获取认证插件",
            ["Activation.GuidanceTip1.Content"] = "联系售后或访问官方帮助中心",
            ["Activation.Guidance"] = "我们无法验证您的设备凭据。不用担心，只需两步即可重新激活。",
            ["Activation.Feedback"] = "反馈",
            ["Abroad.Title"] = "Sidebar",
            ["Common.Cancel"] = "取消",
            ["QrLogin.QrPanel.Title"] = "扫码登录",
            ["QrLogin.QrPanel.Description"] = "请使用手机扫码登录",
            ["QrLogin.QrPanel.ExpiredDescription"] = "二维码已失效",
            ["QrLogin.QrPanel.ScannedDescription"] = "扫码登录失败",
            ["QrLogin.QrPanel.CancelledDescription"] = "网络异常",
            ["QrLogin.QrPanel.RefreshButton"] = "刷新",
            ["QrLogin.QrPanel.ConfirmDescription"] = "扫码成功，请确认",
            ["QrLogin.QrPanel.CancelButton"] = "取消",
            ["QrLogin.QrPanel.LoginedButton"] = "登录成功",
        };

        /// <summary>
        /// Accepts the provider for unmatched keys. Passing null makes this the final provider,
        /// where unmatched keys become an empty string.
        /// </summary>
        public LocalizedStringProvider_ZhCn(ILocalizedStringProvider fallback)
        {
            // Saves the fallback reference as given. Nothing is copied or validated, and the table
            // needs no per-instance work.
            this._fallback = fallback;
        }

        /// <inheritdoc />
        public string IetfLanguageTag { get => "zh-CN"; }

        /// <inheritdoc />
        public string this[string key]
        {
            // Returns the first answer from this table, then the fallback, then an empty string.
            // Example: "Iot.More" gives "更多设备" straight from the table. For "Foo.Bar" with a null
            // fallback, both earlier steps fail, so the result is "".
            get
            {
                // A null key makes TryGetValue throw ArgumentNullException before any fallback is
                // tried. An entry whose value is null is treated like an absent key.
                if (_strings.TryGetValue(key, out var value) && value != null)
                {
                    // Returned unformatted. For "Confirm.EO.DelayTime" the caller receives
                    // "延时{0}分钟", and string.Format with 5 turns it into "延时5分钟".
                    return value;
                }

                // With no fallback set, this provider ends the lookup chain.
                if (_fallback != null)
                {
                    // Hands the key to the fallback's indexer, which repeats the same
                    // table-then-fallback steps for its own language. Its result is returned as
                    // is, with no caching, so each miss walks the chain again.
                    return _fallback[key];
                }

                // An empty string marks a key that no provider in the chain knows. It cannot be
                // distinguished from a key mapped to an empty text, and a misspelt key shows up as
                // blank text rather than an exception.
                return "";
            }
        }
    }
}
