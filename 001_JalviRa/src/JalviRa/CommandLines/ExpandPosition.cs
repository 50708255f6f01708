namespace JalviRa.CommandLines
{
    /// <summary>
    /// Side from which the sidebar expands; the numeric values are fixed explicitly.
    /// </summary>
    public enum ExpandPosition
    {
        /// <summary>
        /// 从左侧展开白板侧边栏
        /// </summary>
        Left = 0,

        /// <summary>
        /// 从右侧展开白板侧边栏
        /// </summary>
        Right = 1,
    }
}
