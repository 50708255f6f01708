using System.ComponentModel; // for EditorBrowsableState
using System.Diagnostics; // for DebuggerDisplay

namespace dotnetCampus.Localizations
{
    /// <summary>
    /// Groups the flat "Group.Member" keys into typed sub-objects, one per key prefix, all reading
    /// from the same provider. The class also implements ILocalizedStringProvider by forwarding, so
    /// it can be used wherever a raw provider is expected. The debugger display shows the language
    /// tag of the wrapped provider.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerDisplay("[{LocalizedStringProvider.IetfLanguageTag}] Lang." + "???")]
    internal sealed class ImmutableLocalizedValues : ILocalizedValues, ILocalizedStringProvider
    {
        /// <summary>
        /// The single provider every group reads from. The groups are built from it in the
        /// constructor, so later changes to this field would not reach them.
        /// </summary>
        private ILocalizedStringProvider _langValueProvider;

        /// <summary>
        /// A null provider is not checked here. It is handed to every group, and the forwarding
        /// members below would throw NullReferenceException when used.
        /// </summary>
        public ImmutableLocalizedValues(ILocalizedStringProvider provider)
        {
            // Must be assigned before the groups are built, because each group is constructed from
            // this field. Building them first would pass null to every group.
            this._langValueProvider = provider;
            // Each group gets the same provider instance, so all groups always report the same
            // language and share its fallback chain.
            Iot = new ImmutableLocalizedValues_Iot(_langValueProvider);
            MultiScreen = new ImmutableLocalizedValues_MultiScreen(_langValueProvider);
            ThreeScreen = new ImmutableLocalizedValues_ThreeScreen(_langValueProvider);
            EasiNote5 = new ImmutableLocalizedValues_EasiNote5(_langValueProvider);
            EasiNote5C = new ImmutableLocalizedValues_EasiNote5C(_langValueProvider);
            HalfScreen = new ImmutableLocalizedValues_HalfScreen(_langValueProvider);
            Tips = new ImmutableLocalizedValues_Tips(_langValueProvider);
            Toast = new ImmutableLocalizedValues_Toast(_langValueProvider);
            // In an en-US chain this group's keys are answered only through the fallback, because
            // that table has no "SideBarSettings.*" entries.
            SideBarSettings = new ImmutableLocalizedValues_SideBarSettings(_langValueProvider);
            Settings = new ImmutableLocalizedValues_Settings(_langValueProvider);
            School = new ImmutableLocalizedValues_School(_langValueProvider);
            ProcessManager = new ImmutableLocalizedValues_ProcessManager(_langValueProvider);
            MiniApp = new ImmutableLocalizedValues_MiniApp(_langValueProvider);
            LocalApp = new ImmutableLocalizedValues_LocalApp(_langValueProvider);
            Handy = new ImmutableLocalizedValues_Handy(_langValueProvider);
            // The largest group; it takes every key starting with "EO.". Keys under "Confirm.EO.*"
            // belong to the Confirm group instead.
            EO = new ImmutableLocalizedValues_EO(_langValueProvider);
            DesktopFiles = new ImmutableLocalizedValues_DesktopFiles(_langValueProvider);
            // Holds the "{0}" format patterns. Callers must supply the minute count, for example
            // 45 gives "本节课已采集 45 分钟，即将为您结束".
            Confirm = new ImmutableLocalizedValues_Confirm(_langValueProvider);
            App = new ImmutableLocalizedValues_App(_langValueProvider);
            AllApp = new ImmutableLocalizedValues_AllApp(_langValueProvider);
            Activation = new ImmutableLocalizedValues_Activation(_langValueProvider);
            // All groups are created here, once, and the properties are get-only. The object's
            // groups never change after construction, which is what the "Immutable" name relies
            // on.
            Abroad = new ImmutableLocalizedValues_Abroad(_langValueProvider);
            Common = new ImmutableLocalizedValues_Common(_langValueProvider);
            QrLogin = new ImmutableLocalizedValues_QrLogin(_langValueProvider);
        }

        /// <inheritdoc />
        public ILocalizedStringProvider LocalizedStringProvider => _langValueProvider;

        /// <inheritdoc />
        public string IetfLanguageTag => LocalizedStringProvider.IetfLanguageTag;

        /// <inheritdoc />
        public string this[string key] => LocalizedStringProvider[key];


        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "Iot.More": "更多设备"
        /// </code>
        /// </summary>
        public ILocalizedValues_Iot Iot { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "MultiScreen.OnlyOneScreenPleasePluginMoreScreen": "当前屏幕信号丢失，请接入屏幕信号后正常使用"
        /// </code>
        /// </summary>
        public ILocalizedValues_MultiScreen MultiScreen { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "ThreeScreen.Clone": "左右同屏",
        /// "ThreeScreen.Extend": "左右扩展",
        /// "ThreeScreen.ScreenMode": "模式切换",
        /// "ThreeScreen.Switcher": "调度中心",
        /// "ThreeScreen.CrossScreenPlay": "跨屏播放",
        /// "ThreeScreen.BlackBoard": "黑板书写"
        /// </code>
        /// </summary>
        public ILocalizedValues_ThreeScreen ThreeScreen { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "EasiNote5.VersionLow": "当前希沃白板版本较低，请安装最新版本的希沃白板软件",
        /// "EasiNote5.NotFound": "未检测到希沃白板，请安装最新版本的希沃白板软件"
        /// </code>
        /// </summary>
        public ILocalizedValues_EasiNote5 EasiNote5 { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "EasiNote5C.VersionLow": "当前希沃品课黑板版本较低，请安装最新版本的希沃品课软件",
        /// "EasiNote5C.NotFound": "未检测到希沃品课黑板，请安装最新版本的希沃品课软件"
        /// </code>
        /// </summary>
        public ILocalizedValues_EasiNote5C EasiNote5C { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "HalfScreen.EnvironmentErrorCannotHalfScreen": "环境异常，无法启动半屏"
        /// </code>
        /// </summary>
        public ILocalizedValues_HalfScreen HalfScreen { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "Tips.Known": "知道了",
        /// "Tips.Hint": "提示"
        /// </code>
        /// </summary>
        public ILocalizedValues_Tips Tips { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "Toast.UpToTwentyFourMiniAppsMost": "最多添加24个小工具",
        /// "Toast.UpToFifteenMiniAppsMost": "最多添加15个小工具",
        /// "Toast.RestoreDefaultSuccess": "恢复默认成功",
        /// "Toast.PinnedThreeAppsMost": "最多固定3个应用"
        /// </code>
        /// </summary>
        public ILocalizedValues_Toast Toast { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "SideBarSettings.Desktop.VelsatecDesktop": "希沃桌面",
        /// "SideBarSettings.Activete.ClassObservation": "希沃课堂智能反馈系统"
        /// </code>
        /// </summary>
        public ILocalizedValues_SideBarSettings SideBarSettings { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "Settings.Update.VersionInformation": "版本信息",
        /// "Settings.Update.CheckForUpdates": "检查更新",
        /// "Settings.Update.AssistantNotFound": "[Upgrade Assistant] 未找到，请先安装。",
        /// "Settings.Tools.RestoreDefault": "恢复默认",
        /// "Settings.Tools.MoreTools": "更多小工具",
        /// "Settings.Tools.AddedTools": "已添加小工具（最多添加15个，只在常规模式生效）",
        /// "Settings.Title": "设置",
        /// "Settings.Startup.WindowsDesktop": "Windows 桌面",
        /// "Settings.Startup.FullScreenLauncher": "全屏启动器",
        /// "Settings.Startup.DesktopAssistantAutoStartAtBoot": "桌面助手开机自启",
        /// "Settings.Startup.DefaultDesktop": "默认桌面",
        /// "Settings.Menu.Wallpaper": "壁纸",
        /// "Settings.Menu.Update": "更新",
        /// "Settings.Menu.Tools": "小工具",
        /// "Settings.Menu.System": "系统",
        /// "Settings.Menu.Startup": "启动",
        /// "Settings.Menu.Sidebar": "侧边栏",
        /// "Settings.Menu.DisplayMode": "显示模式",
        /// "Settings.Menu.DesktopAssistant": "桌面助手",
        /// "Settings.Menu.BottomBar": "底部栏",
        /// "Settings.Menu.Apps": "常用应用",
        /// "Settings.Menu.About": "关于",
        /// "Settings.DisplayMode.Simple": "极简",
        /// "Settings.DisplayMode.SidebarMode": "侧边栏模式",
        /// "Settings.DisplayMode.Sidebar": "侧边栏",
        /// "Settings.DisplayMode.General": "常规",
        /// "Settings.DisplayMode.FloatCompass": "悬浮球",
        /// "Settings.BottomBar.WindowsEntry": "Windows入口",
        /// "Settings.BottomBar.AllAppsEntry": "全部应用入口",
        /// "Settings.Apps.RestoreDefault": "恢复默认",
        /// "Settings.Apps.PinnedApps": "固定应用（最多添加3个，只在常规模式生效）",
        /// "Settings.Apps.AllApps": "全部应用",
        /// "Settings.About.UserExperiencePlanTip2": "About User Experience lmprovement Program",
        /// "Settings.About.UserExperiencePlanTip": "We will collect general statistics about how you use the products to help us improve our products and services.",
        /// "Settings.About.UserExperiencePlan": "用户体验计划",
        /// "Settings.About.TermsOfService": "服务条款",
        /// "Settings.About.PrivacyPolicy": "隐私政策",
        /// "Settings.About.JoinUserExperiencePlan.Title": "用户体验计划",
        /// "Settings.About.JoinUserExperiencePlan.Reject": "拒绝",
        /// "Settings.About.JoinUserExperiencePlan.Accept": "接受",
        /// "Settings.About.Feedback": "反馈建议",
        /// "Settings.About.ExitUserExperiencePlan.Title": "退出用户体验计划",
        /// "Settings.About.ExitUserExperiencePlan.Quit": "退出",
        /// "Settings.About.ExitUserExperiencePlan.Cancel": "取消"
        /// </code>
        /// </summary>
        public ILocalizedValues_Settings Settings { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "School.Tip.InstallVelsatecServiceFirst": "请先安装希沃管家",
        /// "School.Bind": "关联学校"
        /// </code>
        /// </summary>
        public ILocalizedValues_School School { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "ProcessManager.Title": "进程管理",
        /// "ProcessManager.NoRecentApps": "暂无最近使用的应用"
        /// </code>
        /// </summary>
        public ILocalizedValues_ProcessManager ProcessManager { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "MiniApp.ToAdd": "添加",
        /// "MiniApp.NoMiniAppsClickRightTopSettings": "未添加任何小工具，点击右上角",
        /// "MiniApp.WidgetDayLeft": "倒数日",
        /// "MiniApp.Upload": "上传",
        /// "MiniApp.Unknown": "未知",
        /// "MiniApp.Timer": "计时器",
        /// "MiniApp.TaskManager": "任务管理",
        /// "MiniApp.SystemMonitor": "系统监视器",
        /// "MiniApp.SystemDesktop": "系统桌面",
        /// "MiniApp.Stopwatch": "秒表",
        /// "MiniApp.Spotlight": "聚光灯",
        /// "MiniApp.VelsatecDesktop": "希沃桌面",
        /// "MiniApp.ScreenShot": "截图",
        /// "MiniApp.RunCmd": "运行",
        /// "MiniApp.RollCall": "人数统计",
        /// "MiniApp.Record": "录屏",
        /// "MiniApp.ProgramMinimize": "窗口收起",
        /// "MiniApp.ProgramMaximize": "窗口展开",
        /// "MiniApp.ProgramExit": "窗口退出",
        /// "MiniApp.NoiseMeter": "大声朗读",
        /// "MiniApp.Metronome": "节拍器",
        /// "MiniApp.Magnifier": "放大镜",
        /// "MiniApp.LuckyRandom": "随机抽选",
        /// "MiniApp.Keyboard": "键盘",
        /// "MiniApp.HalfScreen": "降半屏",
        /// "MiniApp.FrostScreen": "冻屏",
        /// "MiniApp.Folder": "文件夹",
        /// "MiniApp.Answer": "答题",
        /// "MiniApp.Annotation": "批注",
        /// "MiniApp.AllApps": "全部应用"
        /// </code>
        /// </summary>
        public ILocalizedValues_MiniApp MiniApp { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "LocalApp.Unfixed": "取消固定",
        /// "LocalApp.Fixed": "固定应用"
        /// </code>
        /// </summary>
        public ILocalizedValues_LocalApp LocalApp { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "Handy.Windows": "Windows",
        /// "Handy.Input": "输入源",
        /// "Handy.Home": "Home",
        /// "Handy.AllApps": "全部应用"
        /// </code>
        /// </summary>
        public ILocalizedValues_Handy Handy { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "EO.ContinueCollect": "继续采集",
        /// "EO.AccountSwitchSureToContinue": "当前希沃白板账号与课堂智能反馈系统不一致，是否继续采集课堂信息？",
        /// "EO.Title": "课堂智能反馈系统",
        /// "EO.Tip.UseEasiNoteAppToViewReport": "请使用希沃白板APP查看完整课堂报告",
        /// "EO.Tip.Teacher": "老师",
        /// "EO.Tip.SureToLogout": "确定退出当前账号？",
        /// "EO.Tip.Starting": "正在为您开启系统...",
        /// "EO.Tip.Start": "开启",
        /// "EO.Tip.ScanToDownloadEasiNoteAppToViewReport": "扫码下载希沃白板APP查看完整课堂报告",
        /// "EO.Tip.ScanByWechatToDownload": "使用 微信 扫码下载",
        /// "EO.Tip.ScanByWechatOrEasiNoteAppToLogin": "请使用 微信 或 希沃白板 APP 扫码登录",
        /// "EO.Tip.Retry": "重试",
        /// "EO.Tip.Ready": "课堂智能反馈系统准备就绪",
        /// "EO.Tip.Preparing": "正在为您准备设备环境...",
        /// "EO.Tip.NetworkFluctuationDataMayLost": "因网络波动，本节课堂数据可能有丢失",
        /// "EO.Tip.Login": "登录",
        /// "EO.Tip.Ending": "正在为您结束课程采集...",
        /// "EO.Tip.End": "结束",
        /// "EO.Tip.EasiNoteApp": "希沃白板APP",
        /// "EO.Tip.CourseDurationLessThanOneMinuteNoReport": "录制时长小于1分钟，无法生成课堂报告",
        /// "EO.Tip.Collecting": "正在采集课程数据...",
        /// "EO.Sso.SureToLogoutAllVelsatecApps": "是否退出所有希沃应用登录",
        /// "EO.Sso.LogoutOnlyEo": "仅退出课堂观察",
        /// "EO.Sso.LogoutAllVelsatecApps": "退出所有应用",
        /// "EO.Qrcode.ScannedPleaseConfirm": "扫码成功，请确认",
        /// "EO.Qrcode.ScanByWechatOrEasiNoteApp": "请使用 微信 或 希沃App 扫一扫",
        /// "EO.Qrcode.ScanToLoginSuccessfully": "扫码登录成功",
        /// "EO.Qrcode.ScanToLogin": "扫码登录",
        /// "EO.Qrcode.NetworkError": "网络异常",
        /// "EO.Qrcode.LoginFailed": "登录失败",
        /// "EO.Qrcode.LoadFailed": "加载失败",
        /// "EO.Qrcode.ClickToRefresh": "点击刷新",
        /// "EO.Qrcode.BackToScan": "返回扫码",
        /// "EO.Exit": "退出",
        /// "EO.Error.VideoErrorTryContactKeeper": "视频服务异常，请联系管理员",
        /// "EO.Error.VideoErrorCheckTCCamera": "视频服务异常，请检查TC摄像头",
        /// "EO.Error.VideoErrorCheckSCCamera": "视频服务异常，请检查SC摄像头",
        /// "EO.Error.VideoErrorCheckCamera": "视频服务异常，请检查摄像头",
        /// "EO.Error.TokenExpiredPleaseLoginAgain": "登录信息已过期，请重新登录",
        /// "EO.Error.TimeoutTryRestart": "连接超时，请尝试重启设备",
        /// "EO.Error.ServiceErrorTryRestart": "服务异常，请尝试重启设备",
        /// "EO.Error.ServiceErrorTryContactKeeper": "服务异常，请联系管理员",
        /// "EO.Error.ServiceErrorInstallVelsatecService": "服务异常，请更新希沃管家",
        /// "EO.Error.ServiceErrorDataMayLost": "服务异常，数据可能丢失",
        /// "EO.Error.NoTeacherCameraDataMayLost": "未检测到教师机，数据可能丢失",
        /// "EO.Error.UnboundSchool": "请关联学校后重试",
        /// "EO.Error.VelsatecServiceNotInstalled": "请安装希沃管家后重试",
        /// "EO.Error.ComputeDeviceNotActivated": "算力模块服务未激活",
        /// "EO.Error.NoComputeDeviceTryContactKeeper": "未检测到算力模块，请联系管理员",
        /// "EO.Error.NetworkErrorTryLater": "未检测到网络，请检查后重试",
        /// "EO.Error.MicrophoneErrorTryRestartDevice": "麦克风异常，请尝试重启设备",
        /// "EO.Error.CourseStopAbnormallyDataMayLost": "服务异常结束，课堂数据可能丢失",
        /// "EO.Error.CourseStartFailedTryContactKeeper": "服务开启失败，请联系管理员",
        /// "EO.Error.CourseStartFailedTryAgain": "服务开启失败，请重试",
        /// "EO.Error.CameraErrorDataMayLost": "摄像头服务异常，数据可能丢失",
        /// "EO.Error.AudioErrorCheckMicrophone": "音频服务异常，请检查麦克风",
        /// "EO.Cancel": "取消"
        /// </code>
        /// </summary>
        public ILocalizedValues_EO EO { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "DesktopFiles.Title": "桌面文件"
        /// </code>
        /// </summary>
        public ILocalizedValues_DesktopFiles DesktopFiles { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "Confirm.Tool.SureToRestore": "恢复默认设置?",
        /// "Confirm.Restore": "恢复",
        /// "Confirm.EO.StopImmediately": "立即结束",
        /// "Confirm.EO.DelayTime": "延时{0}分钟",
        /// "Confirm.EO.CourseDurationOverToStop": "本节课已采集 {0} 分钟，即将为您结束",
        /// "Confirm.Cancel": "取消",
        /// "Confirm.App.SureToRestore": "恢复默认设置?",
        /// "Confirm.App.Remove": "移除",
        /// "Confirm.App.AppCantOpenSoRemove": "无法打开该应用，是否移除固定"
        /// </code>
        /// </summary>
        public ILocalizedValues_Confirm Confirm { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "App.Title": "希沃侧边栏",
        /// "App.SideToggleWindow.Title": "希沃侧边栏侧边按钮",
        /// "App.Name": "侧边栏"
        /// </code>
        /// </summary>
        public ILocalizedValues_App App { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "AllApp.Title": "全部应用",
        /// "AllApp.Back": "返回"
        /// </code>
        /// </summary>
        public ILocalizedValues_AllApp AllApp { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "Activation.Title": "设备验证助手",
        /// "Activation.Thanks": "感谢您支持授权系统！",
        /// "Activation.GuidanceTip2.Title": "激活全部功能",
        /// "Activation.GuidanceTip2.Content": "安装后重启软件",
        /// "Activation.GuidanceTip1.Title": "获取认证插件",
        /// "Activation.GuidanceTip1.Content": "联系售后或访问官方帮助中心",
        /// "Activation.Guidance": "我们无法验证您的设备凭据。不用担心，只需两步即可重新激活。",
        /// "Activation.Feedback": "反馈"
        /// </code>
        /// </summary>
        public ILocalizedValues_Activation Activation { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "Abroad.Title": "Sidebar"
        /// </code>
        /// </summary>
        public ILocalizedValues_Abroad Abroad { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "Common.Cancel": "取消"
        /// </code>
        /// </summary>
        public ILocalizedValues_Common Common { get; }

        /// <summary>
        /// 语言键：
        /// 
        /// <code>
        /// "QrLogin.QrPanel.Title": "扫码登录",
        /// "QrLogin.QrPanel.Description": "请使用手机扫码登录",
        /// "QrLogin.QrPanel.ExpiredDescription": "二维码已失效",
        /// "QrLogin.QrPanel.ScannedDescription": "扫码登录失败",
        /// "QrLogin.QrPanel.CancelledDescription": "网络异常",
        /// "QrLogin.QrPanel.RefreshButton": "刷新",
        /// "QrLogin.QrPanel.ConfirmDescription": "扫码成功，请确认",
        /// "QrLogin.QrPanel.CancelButton": "取消",
        /// "QrLogin.QrPanel.LoginedButton": "登录成功"
        /// </code>
        /// </summary>
        public ILocalizedValues_QrLogin QrLogin { get; }


        /// <inheritdoc />
        public override string ToString()
        {
            // Returns the fixed prefix "Lang.", not the language tag or any text, so it gives the
            // same string for every language.
            return "Lang" + ".";
        }
    }
}
