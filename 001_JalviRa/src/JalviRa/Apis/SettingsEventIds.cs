/*
 * String identifiers for events raised from the settings window. They fall into these groups:
 * left-navigation tab clicks, desktop and wallpaper actions, advanced and about page actions, a
 * repeated activation flow for three AI features, and sidebar settings switches and tool edits.
 * Every value starts with settings_2_, so none matches a value in EventIds. The settings entries
 * there begin with plain settings_, even where the action is the same, such as the wallpaper tab
 * click. These are const, so callers compile the string into their own code. A changed value
 * reaches dependent code only after that code is rebuilt.
 */
namespace JalviRa.Apis;

/// <summary>
/// The AI activation constants come in triples, one for each feature the doc comments name as class
/// observation, student evaluation and teaching assistant. Their strings carry the segments
/// feedback, student and teaching. Every step has all three: entry click, help, environment check
/// pass and error, back, cancel, error back, code input back, activate click, invalid code and
/// success. Each string has the shape settings_2_system_ai_ followed by the feature segment and the
/// step. The AI tab click and page status are single constants without a feature segment. Two
/// constants with equal strings could not be told apart by whatever receives them.
/// </summary>
public static class SettingsEventIds
{
    /// <summary>
    /// 进入设置页面
    /// </summary>
    public const string SettingsWindowOpen = "settings_2_page_pop";

    /// <summary>
    /// 左侧导航栏——点击【网络】
    /// </summary>
    public const string SettingsNetworkTabClick = "settings_2_basic_net_tab_click";

    /// <summary>
    /// 左侧导航栏——点击【桌面】
    /// </summary>
    public const string SettingsDesktopTabClick = "settings_2_personalization_launcher_set_tab_click";

    /// <summary>
    /// 左侧导航栏——点击【侧边栏】
    /// </summary>
    public const string SettingsSideBarTabClick = "settings_2_personalization_sidebar_set_tab_click";

    /// <summary>
    /// 左侧导航栏——点击【升级更新】
    /// </summary>
    public const string SettingsSystemUpgradeTabClick = "settings_2_system_ota_tab_click";

    /// <summary>
    /// 左侧导航栏——点击【高级选项】
    /// </summary>
    public const string SettingsAdvancedTabClick = "settings_2_system_advanced_tab_click";

    /// <summary>
    /// 左侧导航栏——点击【关于】
    /// </summary>
    public const string SettingsAboutTabClick = "settings_2_system_about_tab_click";

    /// <summary>
    /// 左侧导航栏——点击【AI 教学】(相关)
    /// </summary>
    public const string SettingsAIActivateTabClick = "settings_2_system_ai_activate_tab_click";

    /// <summary>
    /// 综合设置——↓——桌面——桌面样式切换
    /// </summary>
    public const string SettingsDesktopTabDefaultDesktopStyle = "settings_2_personalization_desktop_style_default_click";

    /// <summary>
    /// 综合设置——↓——桌面——返回「桌面」开关
    /// </summary>
    public const string SettingsDesktopTabShowBackDesktopButtonSwitch = "settings_2_personalization_desktop_switch_click";

    /// <summary>
    /// 综合设置——↓——桌面——详细设置中——桌面应用开启自定义设置
    /// </summary>
    public const string SettingsDesktopTabDesktopAssistantAutomaticStartup = "settings_2_personalization_desktop_assistant_startup_set";

    /// <summary>
    /// 综合设置——↓——桌面——壁纸导航栏
    /// </summary>
    public const string SettingsDesktopTabWallpaperClick = "settings_2_personalization_wallpaper_tab_click";

    /// <summary>
    /// 综合设置——↓——桌面——壁纸导航栏——预设壁纸设置成功
    /// </summary>
    public const string SettingsDesktopTabWallpaperSetPresetWallpaper = "settings_2_personalization_wallpaper_page_preset_set";

    /// <summary>
    /// 综合设置——↓——桌面——壁纸导航栏——选择图片
    /// </summary>
    public const string SettingsDesktopTabWallpaperCustomWallpaperClick = "settings_2_personalization_wallpaper_page_customize_click";

    /// <summary>
    /// 综合设置——↓——桌面——壁纸导航栏——自定义壁纸设置成功
    /// </summary>
    public const string SettingsDesktopTabWallpaperSetCustomWallpaperSuccess = "settings_2_personalization_wallpaper_page_customize_set";

    /// <summary>
    /// 高级选项(点击开关)
    /// </summary>
    public const string SettingsAdvancedTabDynamicSystemResourceAllocationSwitch = "settings_2_system_advanced_dynamic_system_resource_allocation_switch_click";

    /// <summary>
    /// 关于页面点击箭头打开机器信息页面
    /// </summary>
    public const string SettingsAboutTabBuiltInComputerClick = "settings_2_system_about_ops_click";

    /// <summary>
    /// 关于页面点击箭头打开计算模块
    /// </summary>
    public const string SettingsAboutTabComputingModuleClick = "settings_2_system_about_df_click";

    /// <summary>
    /// (AI)查看/ 激活 状态
    /// </summary>
    public const string SettingsAIActivateTabStatus = "settings_2_system_ai_activate_page_status";

    /// <summary>
    /// 【课堂观察】激活点击
    /// </summary>
    public const string SettingsClassObservationActivateClick = "settings_2_system_ai_feedback_entr_click";

    /// <summary>
    /// 【学生评价】激活点击
    /// </summary>
    public const string SettingsAIEvaluationActivateClick = "settings_2_system_ai_student_entr_click";

    /// <summary>
    /// 【教学助手】激活点击
    /// </summary>
    public const string SettingsAITeachingActivateClick = "settings_2_system_ai_teaching_entr_click";

    /// <summary>
    /// 【课堂观察】激活引导页-帮助
    /// </summary>
    public const string SettingsClassObservationHelpClick = "settings_2_system_ai_feedback_detection_faq_click";

    /// <summary>
    /// 【学生评价】激活引导页-帮助
    /// </summary>
    public const string SettingsAIEvaluationHelpClick = "settings_2_system_ai_student_detection_faq_click";

    /// <summary>
    /// 教学助手】激活引导页-帮助
    /// </summary>
    public const string SettingsAITeachingHelpClick = "settings_2_system_ai_teaching_detection_faq_click";

    /// <summary>
    /// 【课堂观察】环境检测-成功
    /// </summary>
    public const string SettingsClassObservationEnvironmentTestPass = "settings_2_system_ai_feedback_detection_pass";

    /// <summary>
    /// 【学生评价】环境检测-成功
    /// </summary>
    public const string SettingsAIEvaluationEnvironmentTestPass = "settings_2_system_ai_student_detection_pass";

    /// <summary>
    /// 【教学助手】环境检测-成功
    /// </summary>
    public const string SettingsAITeachingEnvironmentTestPass = "settings_2_system_ai_teaching_detection_pass";

    /// <summary>
    /// 【课堂观察】环境检测-失败
    /// </summary>
    public const string SettingsClassObservationEnvironmentTestError = "settings_2_system_ai_feedback_detection_error";

    /// <summary>
    /// 【学生评价】环境检测-失败
    /// </summary>
    public const string SettingsAIEvaluationEnvironmentTestError = "settings_2_system_ai_student_detection_error";

    /// <summary>
    /// 【教学助手】环境检测-失败
    /// </summary>
    public const string SettingsAITeachingEnvironmentTestError = "settings_2_system_ai_teaching_detection_error";

    /// <summary>
    /// 【课堂观察】环境检测界面返回
    /// </summary>
    public const string SettingsClassObservationEnvironmentTestGoBack = "settings_2_system_ai_feedback_detection_back_click";

    /// <summary>
    /// 【学生评价】环境检测界面返回
    /// </summary>
    public const string SettingsAIEvaluationEnvironmentTestGoBack = "settings_2_system_ai_student_detection_back_click";

    /// <summary>
    /// 【教学助手】环境检测界面返回
    /// </summary>
    public const string SettingsAITeachingEnvironmentGoBack = "settings_2_system_ai_teaching_detection_back_click";

    /// <summary>
    /// 【课堂观察】环境检测界面取消
    /// </summary>
    public const string SettingsClassObservationEnvironmentTestCancel = "settings_2_system_ai_feedback_detection_cancel_click";

    /// <summary>
    /// 【学生评价】环境检测界面取消
    /// </summary>
    public const string SettingsAIEvaluationEnvironmentTestCancel = "settings_2_system_ai_student_detection_cancel_click";

    /// <summary>
    /// 【教学助手】环境检测界面取消
    /// </summary>
    public const string SettingsAITeachingEnvironmentTestCancel = "settings_2_system_ai_teaching_detection_cancel_click";

    /// <summary>
    /// 【课堂观察】点击返回按钮回到环境检测
    /// </summary>
    public const string SettingsClassObservationEnvironmentTestErrorGoBack = "settings_2_system_ai_feedback_detection_error_back_click";

    /// <summary>
    /// 【学生评价】点击返回按钮回到环境检测
    /// </summary>
    public const string SettingsAIEvaluationEnvironmentTestErrorGoBack = "settings_2_system_ai_student_detection_error_back_click";

    /// <summary>
    /// 【教学助手】点击返回按钮回到环境检测
    /// </summary>
    public const string SettingsAITeachingEnvironmentTestErrorGoBack = "settings_2_system_ai_teaching_detection_error_back_click";

    /// <summary>
    /// 【课堂观察】输入激活码页面——取消按钮
    /// </summary>
    public const string SettingsClassObservationInputActivateCodeGoBack = "settings_2_system_ai_feedback_code_input_back_click";

    /// <summary>
    /// 【学生评价】输入激活码页面——取消按钮
    /// </summary>
    public const string SettingsAIEvaluationInputActivateCodeGoBack = "settings_2_system_ai_student_code_input_back_click";

    /// <summary>
    /// 【教学助手】输入激活码页面——取消按钮
    /// </summary>
    public const string SettingsAITeachingInputActivateCodeGoBack = "settings_2_system_ai_teaching_code_input_back_click";

    /// <summary>
    /// 【课堂观察】输入激活码页面——点击激活按钮
    /// </summary>
    public const string SettingsClassObservationInputActivateCodeActivateClick = "settings_2_system_ai_feedback_code_input_activate_click";

    /// <summary>
    /// 【学生评价】输入激活码页面——点击激活按钮
    /// </summary>
    public const string SettingsAIEvaluationInputActivateCodeActivateClick = "settings_2_system_ai_student_code_input_activate_click";

    /// <summary>
    /// 【教学助手】输入激活码页面——点击激活按钮
    /// </summary>
    public const string SettingsAITeachingInputActivateCodeActivateClick = "settings_2_system_ai_teaching_code_input_activate_click";

    /// <summary>
    /// 【课堂观察】输入激活码-激活码无效
    /// </summary>
    public const string SettingsClassObservationInputActivateCodeActivateError = "settings_2_system_ai_feedback_code_input_activate_code_error";

    /// <summary>
    /// 【学生评价】输入激活码-激活码无效
    /// </summary>
    public const string SettingsAIEvaluationInputActivateCodeActivateError = "settings_2_system_ai_student_code_input_activate_code_error";

    /// <summary>
    /// 【教学助手】输入激活码-激活码无效
    /// </summary>
    public const string SettingsAITeachingInputActivateCodeActivateError = "settings_2_system_ai_teaching_code_input_activate_code_error";

    /// <summary>
    /// 【课堂观察】激活成功
    /// </summary>
    public const string SettingsClassObservationInputActivateCodeActivateSuccess = "settings_2_system_ai_feedback_code_input_activate_success";

    /// <summary>
    /// 【学生评价】激活成功
    /// </summary>
    public const string SettingsAIEvaluationInputActivateCodeActivateSuccess = "settings_2_system_ai_student_code_input_activate_success";

    /// <summary>
    /// 【教学助手】激活成功
    /// </summary>
    public const string SettingsAITeachingInputActivateCodeActivateSuccess = "settings_2_system_ai_teaching_code_input_activate_success";

    /// <summary>
    /// 菜单栏-侧边栏设置-模式切换
    /// </summary>
    public const string SettingsSidebarSetModeSwitch = "settings_2_personalization_sidebar_set_mode_switch";

    /// <summary>
    /// 菜单栏-侧边栏设置-亮度开关
    /// </summary>
    public const string SettingsSidebarSetLightnessSwitchClick = "settings_2_personalization_sidebar_set_lightness_switch_click";

    /// <summary>
    /// 菜单栏-侧边栏设置-智控界面开关
    /// </summary>
    public const string SettingsSidebarSetIotSwitchClick = "settings_2_personalization_sidebar_set_iot_switch_click";

    /// <summary>
    /// 菜单栏-侧边栏设置-任务过程界面开关
    /// </summary>
    public const string SettingsSidebarSetProcessSwitchClick = "settings_2_personalization_sidebar_set_process_switch_click";

    /// <summary>
    /// 菜单栏-侧边栏设置-文件界面开关
    /// </summary>
    public const string SettingsSidebarSetFilesSwitchClick = "settings_2_personalization_sidebar_set_files_switch_click";

    /// <summary>
    /// 菜单栏-侧边栏设置-添加工具
    /// </summary>
    public const string SettingsSidebarSetToolsAdd = "settings_2_personalization_sidebar_set_tools_add";

    /// <summary>
    /// 菜单栏-侧边栏设置-移除工具
    /// </summary>
    public const string SettingsSidebarSetToolsRemove = "settings_2_personalization_sidebar_set_tools_remove";

    /// <summary>
    /// 菜单栏-侧边栏设置-拖动工具排序
    /// </summary>
    public const string SettingsSidebarSetToolsDrag = "settings_2_personalization_sidebar_set_tools_drag";

    /// <summary>
    /// 菜单栏-侧边栏设置-恢复默认
    /// </summary>
    public const string SettingsSidebarSetDefault = "settings_2_personalization_sidebar_set_default";
}
