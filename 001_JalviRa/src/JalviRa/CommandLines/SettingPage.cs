namespace JalviRa.CommandLines
{
    /// <summary>
    /// 直接跳转到某个设置子页
    /// </summary>
    public enum SettingPage
    {
        /// <summary>
        /// 翻开进入
        /// </summary>
        Startup,

        /// <summary>
        /// 使用方式
        /// </summary>
        DisplayMode,

        /// <summary>
        /// 小程序
        /// </summary>
        MiniApp,

        /// <summary>
        /// 桌面文件
        /// </summary>
        Desktop,
    }
}
