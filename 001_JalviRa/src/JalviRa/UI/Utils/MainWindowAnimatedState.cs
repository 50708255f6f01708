namespace JalviRa.UI.Utils
{
    /// <summary>
    /// MainWindow 动画状态
    /// </summary>
    public enum MainWindowAnimatedState
    {
        /// <summary>
        /// 当前窗口处于一个错误的动画状态
        /// </summary>
        Broken,
        /// <summary>
        /// 窗口正在以动画效果显示
        /// </summary>
        Showing,
        /// <summary>
        /// 窗口以动画效果显示完成
        /// </summary>
        Shown,
        /// <summary>
        /// 窗口正在以动画效果隐藏
        /// </summary>
        Hiding,
        /// <summary>
        /// 窗口以动画效果隐藏完成
        /// </summary>
        Hidden,
    }
}
