/*
 * Holds persistent side-bar settings as boolean properties on a Configuration base. Each getter
 * reads the stored value through GetBoolean and falls back to a fixed default when nothing is
 * stored, and each setter passes the value to SetValue.
 */
using Sytazo.Configurations;

namespace JalviRa.UI.SideBars.ViewModels;

public class MainConfiguration : Configuration
{
    /// <summary>
    /// 是否显示为简易模式。保持的是简易、标准模式设置，而非工具点击的状态。
    /// 保存到本地文件
    /// </summary>
    public bool IsSimpleMode
    {
        // Defaults to false, so standard mode is used until simple mode is saved.
        get => GetBoolean() ?? false;
        set => SetValue(value);
    }

    /// <summary>
    /// 是否展示背光音量工具
    /// </summary>
    public bool ShowBacklightVolume
    {
        get => GetBoolean() ?? true;
        set => SetValue(value);
    }

    /// <summary>
    /// 是否展示IoT设备工具
    /// </summary>
    public bool ShowIotDevices
    {
        // Defaults to true; IotViewModel reads this on Generation8 devices and hides the IoT area
        // when it is false.
        get => GetBoolean() ?? true;
        set => SetValue(value);
    }

    /// <summary>
    /// 是否展示当前运行任务工具
    /// </summary>
    public bool ShowProcessManager
    {
        get => GetBoolean() ?? true;
        set => SetValue(value);
    }

    /// <summary>
    /// 是否展示快捷方式工具
    /// </summary>
    public bool ShowDesktopFiles
    {
        get => GetBoolean() ?? true;
        set => SetValue(value);
    }
    
    /// <summary>
    ///是否同步设置到系统选项
    /// </summary>
    public bool SyncWallpaperSettingToSystem
    {
        get => GetBoolean() ?? false;
        set => SetValue(value);
    }

    /// <summary>
    /// 是否启用侧边栏
    /// </summary>
    public bool SideBarEnabled
    {
        get => GetBoolean() ?? true;
        set => SetValue(value);
    }

    /// <summary>
    /// 是否为本机首次运行 JalviRa
    /// </summary>
    public bool FirstRunOnThisDevice
    {
        // Defaults to true, so a missing value is treated as a first run.
        get => GetBoolean() ?? true;
        set => SetValue(value);
    }

    /// <summary>
    /// 是否为本机首次安装补丁包
    /// </summary>
    public bool FirstFixAppsOnThisDevice
    {
        get => GetBoolean() ?? true;
        set => SetValue(value);
    }

    /// <summary>
    /// 是否使用了假 SytazoOps 接口（仅调试用）
    /// </summary>
    public bool FakeSytazoOps
    {
        get => GetBoolean() ?? false;
        set => SetValue(value);
    }

    /// <summary>
    /// 是否为本机首次启动屏幕感知(仅第一代数字讲台)
    /// </summary>
    public bool ScreenPerceptionFirstActivateOnThisDevice
    {
        get => GetBoolean() ?? true;
        set => SetValue(value);
    }

}
