namespace JalviRa.Native
{
    /// <summary>
    /// 表示显示器的扩展信息
    /// </summary>
    public interface IScreenEx
    {
        /// <summary>
        /// 获取设备标识符
        /// </summary>
        string Id { get; }
    }
}
