namespace JalviRa.Apis;

/// <summary>
/// Analytics event identifiers. The string values are what reaches the analytics backend, so
/// renaming a constant is harmless but changing a value splits the event history.
/// </summary>
public static class EventIds
{
    /// <summary>
    /// 开机时间
    /// </summary>
    public const string BaseStartupTime = "base_startup_time";

    /// <summary>
    /// 侧边栏：启动点击
    /// </summary>
    public const string SidebarStartClick = "sidebar_start_click";

    /// <summary>
    /// 侧边栏：[学]点击
    /// </summary>
    public const string SidebarTopSchoolClick = "sidebar_top_school_click";

    /// <summary>
    /// 侧边栏：[设]点击
    /// </summary>
    public const string SidebarTopSettingsClick = "sidebar_top_settings_click";

    /// <summary>
    /// 侧边栏：[清]有效触发
    /// </summary>
    public const string SidebarClearHome = "sidebar_clear_home";

    /// <summary>
    /// 侧边栏：[清]标记
    /// </summary>
    public const string SidebarClearMark = "sidebar_clear_mark";

    /// <summary>
    /// 侧边栏：[清]半屏
    /// </summary>
    public const string SidebarClearHalfScreen = "sidebar_clear_half_screen";

    /// <summary>
    /// 侧边栏：[清]设置
    /// </summary>
    public const string SidebarClearSet = "sidebar_clear_set";

    /// <summary>
    /// 侧边栏：快捷工具：应用点击
    /// </summary>
    public const string SidebarAppClick = "sidebar_app_click";

    /// <summary>
    /// 侧边栏：快捷工具：固定至侧边栏
    /// </summary>
    public const string SidebarAppFixed = "sidebar_app_fixed";

    /// <summary>
    /// 侧边栏：快捷工具：亮度
    /// </summary>
    public const string SidebarBrightness = "sidebar_brightness";

    /// <summary>
    /// No summary here; sends the sidebar_iot event, distinct from the smart-control
    /// SidebarAutoMode event.
    /// </summary>
    public const string OpenIot = "sidebar_iot";

    /// <summary>
    /// 侧边栏：快捷工具：音量
    /// </summary>
    public const string SidebarVolume = "sidebar_volume";

    /// <summary>
    /// 侧边栏：快捷工具：静音
    /// </summary>
    public const string SidebarMute = "sidebar_mute";

    /// <summary>
    /// 侧边栏：快捷工具：智控
    /// </summary>
    public const string SidebarAutoMode = "sidebar_automode";

    /// <summary>
    /// 侧边栏：快捷工具：更多
    /// </summary>
    public const string SidebarToolsClick = "sidebar_tools_click";

    /// <summary>
    /// 侧边栏：快捷工具：更多：右滑
    /// </summary>
    public const string SidebarToolsMoreSlideRight = "sidebar_tools_more_slide_right";

    /// <summary>
    /// Carries no direction, unlike the _right and _left slide events around it; keep the three
    /// values distinct.
    /// </summary>
    public const string ToolsMoreSlide = "sidebar_tools_more_slide";

    /// <summary>
    /// 侧边栏：快捷工具：更多：左滑
    /// </summary>
    public const string SidebarToolsMoreSlideLeft = "sidebar_tools_more_slide_left";

    /// <summary>
    /// 侧边栏：快捷工具：应用入口
    /// </summary>
    public const string SidebarAllAppsAppClick = "sidebar_all_apps_app_click";

    /// <summary>
    /// 侧边栏：快捷工具：返回
    /// </summary>
    public const string SidebarAllAppsBackClick = "sidebar_all_apps_back_click";

    /// <summary>
    /// 侧边栏：过程界面：点击
    /// </summary>
    public const string SidebarProcessClick = "sidebar_process_click";

    /// <summary>
    /// 侧边栏：过程界面：触控工具
    /// </summary>
    public const string SidebarProcessTouchMenuClick = "sidebar_process_touch_menu_click";

    /// <summary>
    /// 侧边栏：过程界面：我的文件
    /// </summary>
    public const string SidebarFileClick = "sidebar_file_click";

    /// <summary>
    /// 侧边栏：过程界面：搜索发现
    /// </summary>
    public const string SidebarFileFinderClick = "sidebar_file_finder_click";

    /// <summary>
    /// 侧边栏：过程界面：最近任务
    /// </summary>
    public const string SidebarProcessRecentClick = "sidebar_process_recents_click";

    /// <summary>
    /// 侧边栏：过程界面：最近任务中点击应用
    /// </summary>
    public const string SidebarProcessRecentAppsClick = "sidebar_process_recents_apps_click";

    /// <summary>
    /// 侧边栏：展示模式点击
    /// </summary>
    public const string DisplayModeClick = "interactive_display_mode_click";

    /// <summary>
    /// 侧边栏：展示模式显示
    /// </summary>
    public const string DisplayModeShow = "interactive_display_mode_show";

    /// <summary>
    /// 侧边栏：同屏头查看模式
    /// </summary>
    public const string SameScreenClick = "interactive_same_screen_click";

    /// <summary>
    /// 侧边栏：异屏头查看模式
    /// </summary>
    public const string DifferentScreenClick = "interactive_different_screen_click";

    /// <summary>
    /// 侧边栏：放大缩小显示
    /// </summary>
    public const string BlackboardShow = "interactive_blackboard_show";

    /// <summary>
    /// 侧边栏：放大缩小切换
    /// </summary>
    public const string ScreenPlayingClick = "interactive_screen_playing_click";

    /// <summary>
    /// 侧边栏：过程界面：Home
    /// </summary>
    public const string SidebarProcessHomeClick = "sidebar_process_home_click";

    /// <summary>
    /// 侧边栏：过程界面：输入法
    /// </summary>
    public const string SidebarProcessInputClick = "sidebar_process_input_click";

    /// <summary>
    /// 侧边栏：过程界面：所有应用
    /// </summary>
    public const string SidebarProcessAllAppsClick = "sidebar_process_allapps_click";

    /// <summary>
    /// 快捷设置：进入设置页面
    /// </summary>
    public const string SettingsPagePop = "settings_page_pop";

    /// <summary>
    /// 进入显示模式pad, 展示模式文案替换为 显示模式
    /// </summary>
    public const string SettingsDisplayModeTabClick = "settings_displaymode_tab_click";

    /// <summary>
    /// 快捷设置：更多成员点击
    /// </summary>
    public const string SettingsToolsTabClick = "settings_tools_tab_click";

    /// <summary>
    /// 快捷设置：应用管理点击
    /// </summary>
    public const string SettingsAppsTabClick = "settings_apps_tab_click";

    /// <summary>
    /// 快捷设置：倍容学习享点击
    /// </summary>
    public const string SettingsLauncherSetTabClick = "settings_launcher_set_tab_click";

    /// <summary>
    /// 快捷设置：桌面样式切换
    /// </summary>
    public const string SettingsDesktopStyleDefaultClick = "settings_desktop_style_default_click";

    /// <summary>
    /// 快捷设置：桌面应用自定义设置
    /// </summary>
    public const string SettingsDesktopAssistantStartupSet = "settings_desktop_assistant_startup_set";

    /// <summary>
    /// 快捷设置：壁纸导航栏点击
    /// </summary>
    public const string SettingsWallpaperTabClick = "settings_wallpaper_tab_click";

    /// <summary>
    /// 快捷设置：预设壁纸设置成功
    /// </summary>
    public const string SettingsWallpaperPagePresetSet = "settings_wallpaper_page_preset_set";

    /// <summary>
    /// 快捷设置：自定义壁纸选择图片
    /// </summary>
    public const string SettingsWallpaperPageCustomizeClick = "settings_wallpaper_page_customize_click";

    /// <summary>
    /// 快捷设置：自定义壁纸设置成功
    /// </summary>
    public const string SettingsWallpaperPageCustomizeSet = "settings_wallpaper_page_customize_set";

    /// <summary>
    /// 快捷设置：底部导航栏点击
    /// </summary>
    public const string SettingsBottomBarTabClick = "settings_bottom_bar_tab_click";

    /// <summary>
    /// 快捷设置：系统升级点击
    /// </summary>
    public const string SettingsUpdateTabClick = "settings_update_tab_click";

    /// <summary>
    /// 快捷设置：关于页面点击
    /// </summary>
    public const string SettingsAboutTabClick = "settings_about_tab_click";

    /// <summary>
    /// 快捷设置：意见反馈
    /// </summary>
    public const string SettingsAboutFeedbackClick = "settings_about_feedback_click";

    /// <summary>
    /// 快捷设置：参与体验计划
    /// </summary>
    public const string SettingsAboutExperienceClick = "settings_about_experience_click";

    /// <summary>
    /// 快捷设置：检查更新点击
    /// </summary>
    public const string SettingsUpdateCheckUpdateClick = "settings_update_check_update_click";
}
