namespace JalviRa.CommandLines
{
    /// <summary>
    /// Actions that a command line passed to the sidebar can request.
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// 展开白板侧边栏
        /// </summary>
        Expand,

        /// <summary>
        /// 直接打开设置页
        /// </summary>
        OpenSetting,

        /// <summary>
        /// 自动化测试模式
        /// </summary>
        AutoTest,

        /// <summary>
        /// 结束自动化测试模式
        /// </summary>
        EndAutoTest,

        /// <summary>
        /// 直接打开激活页
        /// </summary>
        OpenActivation,

        /// <summary>
        /// 打开侧边栏
        /// </summary>
        ShowSideWindows,

        /// <summary>
        /// 隐藏侧边栏
        /// </summary>
        HideSideWindows,

        /// <summary>
        /// 打开所有侧边栏
        /// </summary>
        ShowAllSideWindows,

        /// <summary>
        /// 隐藏所有侧边栏
        /// </summary>
        HideAllSideWindows,

        /// <summary>
        /// 刷新侧边栏
        /// </summary>
        RefreshSideWindows,
    }
}
