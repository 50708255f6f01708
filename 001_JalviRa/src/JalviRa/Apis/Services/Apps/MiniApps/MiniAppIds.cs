using System.Collections.Immutable;
using System.Runtime.Versioning;
using JetBrains.Annotations;

namespace JalviRa.Apis.Services.Apps.MiniApps;

/// <summary>
/// Known mini app identifiers and the groups the side bar uses for built-in, configurable, Linux
/// and channel tools.
/// </summary>
[PublicAPI]
public static class MiniAppIds
{
    // ReSharper disable StringLiteralTypo

    /// <summary>
    /// 白板批注
    /// </summary>
    public const string Annotation = "com.sytazo.velsatec.desktop_annotation";
    /// <summary>
    /// 小工具应用：日历
    /// </summary>
    public const string Calendar = "com.sytazo.velsatec.desktop_calendar";
    /// <summary>
    /// 分屏（包括查看分屏列表）
    /// </summary>
    public const string HalfScreen = "com.sytazo.velsatec.desktop_halfscreen";
    /// <summary>
    /// 放大镜
    /// </summary>
    public const string Magnifier = "com.sytazo.velsatec.desktop_magnifier";
    /// <summary>
    /// 截图批注
    /// </summary>
    public const string Screenshot = "com.sytazo.velsatec.desktop_screenshot";
    /// <summary>
    /// 倒计时
    /// </summary>
    public const string Timer = "com.sytazo.velsatec.desktop_timer";
    /// <summary>
    /// 课堂签到
    /// </summary>
    public const string RollCall = "com.sytazo.velsatec.desktop_rollcall";
    /// <summary>
    /// 幸运抽取
    /// </summary>
    public const string LuckyRandom = "com.sytazo.velsatec.desktop_luckyrandom";
    /// <summary>
    /// 温湿度计
    /// </summary>
    public const string Temperature = "com.sytazo.velsatec.desktop_temperature";
    /// <summary>
    /// 文件快传
    /// </summary>
    public const string FileTransfer = "com.sytazo.velsatec.task_filetransfer";
    /// <summary>
    /// 桌面（10）
    /// </summary>
    public const string Desktop = "com.sytazo.velsatec.desktop";
    /// <summary>
    /// 虚拟键盘
    /// </summary>
    public const string Keyboard = "com.sytazo.velsatec.keyboard";
    /// <summary>
    /// 最大化
    /// </summary>
    public const string ProgramMaximize = "com.sytazo.velsatec.program_maximize";
    /// <summary>
    /// 最小化
    /// </summary>
    public const string ProgramMinimize = "com.sytazo.velsatec.program_minimize";
    /// <summary>
    /// 关闭
    /// </summary>
    public const string ProgramExit = "com.sytazo.velsatec.program_exit";
    /// <summary>
    /// 命令提示符
    /// </summary>
    public const string RunCmd = "com.sytazo.velsatec.run_cmd";
    /// <summary>
    /// 文件夹
    /// </summary>
    public const string Folder = "com.sytazo.velsatec.folder";
    /// <summary>
    /// 全部应用
    /// </summary>
    public const string AllApps = "com.sytazo.velsatec.all_apps";
    /// <summary>
    /// U盘应用
    /// </summary>
    public const string UsbDisk = "com.sytazo.velsatec.usb_disk";
    /// <summary>
    /// 录音（会议投屏中的录音）
    /// </summary>
    public const string Record = "com.sytazo.velsatec.record";
    /// <summary>
    /// 冻结画面
    /// </summary>
    public const string FrostScreen = "com.sytazo.velsatec.frost_screen";
    /// <summary>
    /// 全域传
    /// </summary>
    public const string Upload = "com.sytazo.velsatec.upload";
    /// <summary>
    /// 朗读音量
    /// </summary>
    public const string NoiseMeter = "com.sytazo.velsatec.read_aloud";
    /// <summary>
    /// 任务管理
    /// </summary>
    public const string TaskManager = "com.sytazo.velsatec.task_manager";
    /// <summary>
    /// 系统监视
    /// </summary>
    public const string SystemMonitor = "com.sytazo.velsatec.desktop_systemmonitor";
    /// <summary>
    /// 课脉智感
    /// </summary>
    public const string ScreenPerception = "com.sytazo.velsatec.easiscreenperceptionminiapp";
    /// <summary>
    /// Has no summary, unlike the other identifiers.
    /// </summary>
    public const string SelfStudy = "com.sytazo.velsatec.self_study";
    /// <summary>
    /// 聚光灯
    /// </summary>
    public const string Spotlight = "com.sytazo.velsatec.desktop_spotlight";
    /// <summary>
    /// 计时器
    /// </summary>
    public const string Stopwatch = "com.sytazo.velsatec.desktop_stopwatch";
    /// <summary>
    /// 答题
    /// </summary>
    public const string Answer = "com.sytazo.velsatec.answer";
    /// <summary>
    /// 节拍器
    /// </summary>
    public const string Metronome = "com.sytazo.velsatec.metronome";
    /// <summary>
    /// 倒数日
    /// </summary>
    public const string WidgetDayLeft = "com.sytazo.velsatec.widgetdayleft";
    /// <summary>
    /// 控制电脑
    /// </summary>
    public const string PC = "com.sytazo.velsatec.pc";
    /// <summary>
    /// 班级优化大师
    /// </summary>
    public const string Launcher = "com.flutter.launcher";

    /// <summary>
    /// 系统内置的小工具，侧边栏程序套件之外的。
    /// </summary>
    public static ImmutableArray<string> InnerTools => [
        // 这些是系统内置的，应该不能清掉  
        Desktop,
        Keyboard,
        ProgramMaximize,
        ProgramMinimize,
        ProgramExit,
        RunCmd,
        Folder,
        TaskManager,
        SystemMonitor,
        HalfScreen,
        UsbDisk,
        AllApps,
    ];

    /// <summary>
    /// 即侧边栏程序套件，包括侧边栏本体，在侧边栏中启动的小工具、设置，和 Gaia 内建的少数几个小工具。
    /// </summary>
    public static ImmutableArray<string> SupportedConfigTools => [
        .. InnerTools,
        // 这些能清掉，之后可由 seewoservice 补充  
        // 但原本对应的适配程序可能消失  
        Annotation,
        Calendar,
        LuckyRandom,
        Magnifier,
        RollCall,
        Screenshot,
        Temperature,
        Timer,
        FileTransfer,
        Record,
        FrostScreen,
        AllApps,
        NoiseMeter,
        Upload,
        ScreenPerception,
        SelfStudy,
        Launcher,
    ];

    /// <summary>
    /// Reduced built-in set for Gen7. SystemMonitor, UsbDisk and AllApps are left out.
    /// </summary>
    public static ImmutableArray<string> Gen7InnerTools => [
        // 这些是系统内置的，应该不能清掉  
        Desktop,
        Keyboard,
        ProgramMaximize,
        ProgramMinimize,
        ProgramExit,
        RunCmd,
        Folder,
        TaskManager,
        HalfScreen,
    ];

    /// <summary>
    /// Gen7 configurable set. It lacks Record, FrostScreen, NoiseMeter, Upload, ScreenPerception
    /// and SelfStudy from the full list.
    /// </summary>
    public static ImmutableArray<string> Gen7SupportedConfigTools => [
        .. Gen7InnerTools,

        // 这些能清掉，之后可由 seewoservice 补充  
        // 但原本对应的适配程序可能消失  
        Annotation,
        Calendar,
        LuckyRandom,
        Magnifier,
        RollCall,
        Screenshot,
        Temperature,
        Timer,
        FileTransfer,
        Launcher,
    ];

    /// <summary>
    /// 侧边栏文件夹虽然会出现，但实际上会被设置模块忽略的小工具 ID。
    /// </summary>
    public static ImmutableArray<string> IgnoreConfigTools => [Launcher];

    /// <summary>
    /// FileTransfer is in both the Linux inner and outer lists, so a union of the two will hold it
    /// twice.
    /// </summary>
    [SupportedOSPlatform("linux")]
    public static ImmutableArray<string> LinuxSupportedInnerMiniAppIds => [
        Desktop,
        Keyboard,
        HalfScreen,
        ProgramMaximize,
        ProgramMinimize,
        ProgramExit,
        FileTransfer
    ];
    [SupportedOSPlatform("linux")]
    public static ImmutableArray<string> LinuxSupportedOuterMiniAppIds => [
        Annotation,
        Magnifier,
        FileTransfer,
        Timer,
        RollCall,
        LuckyRandom,
        Screenshot
    ];
 
    // ReSharper restore StringLiteralTypo

    /// <summary>
    /// 目前为止的所有频道工具
    /// </summary>
    public static ImmutableArray<string> AllChannelTools => [
        Spotlight,
        Stopwatch,
        Answer,
        FrostScreen,
        Metronome,
        WidgetDayLeft,
        PC,
    ];
}
