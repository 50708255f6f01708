namespace JalviRa.Framework.Core
{
    /// <summary>
    /// 请求结果类型
    /// </summary>
    public enum ResultType
    {
        /// <summary>
        /// 请求成功
        /// </summary>
		Success,

        /// <summary>
        /// 请求失败
        /// </summary>
        Failed,

        /// <summary>
        /// 取消请求
        /// </summary>
        Cancelled
    }
}
