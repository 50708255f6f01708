namespace JalviRa.Apis.Services.Web.PcModuleCheck
{
    /// <summary>
    /// 网站扩展链接
    /// </summary>
    public static class PcModuleUrl
    {
        /// <summary>
        /// 希沃视觉课堂
        /// </summary>
        public const string EasiScreenPerceptionEntrance = @"easiScreenPerceptionEntrance";

        /// <summary>
        /// 希沃视觉课堂大屏端
        /// </summary>
        public const string EasiScreenPerceptionDeviceEntrance = @"easiScreenPerceptionDeviceEntrance";
    }
}
