namespace JalviRa.UI.SideBars.ViewModels.Apps
{
    /// <summary>
    /// 桌面文件类型
    /// </summary>
    public enum DesktopFileType
    {
        /// <summary>
        /// 文件类型未知
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 图片
        /// </summary>
        Image = 1,
        /// <summary>
        /// 录音
        /// </summary>
        Audio = 2,
        /// <summary>
        /// 录屏
        /// </summary>
        Video = 3,
        /// <summary>
        /// ENB 文件
        /// </summary>
        Enb = 4,
        /// <summary>
        /// PPT 文件
        /// </summary>
        Ppt = 5,
        /// <summary>
        /// Word 文件
        /// </summary>
        Word = 6,
        /// <summary>
        /// Excel 文件
        /// </summary>
        Excel = 7,
        /// <summary>
        /// Pdf 文件
        /// </summary>
        Pdf = 8,
        /// <summary>
        /// 文件夹
        /// </summary>
        Folder = 9,
        /// <summary>
        /// 文本文档
        /// </summary>
        Txt = 10,
    }
}
