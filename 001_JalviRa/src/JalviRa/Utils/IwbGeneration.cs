namespace JalviRa.Utils
{
    /// <summary>
    /// 交互智能平板的代数
    /// </summary>
    public enum IwbGeneration
    {
        /// <summary>
        /// 非一体机
        /// </summary>
        None = 0,
        /// <summary>
        /// 第五代产品
        /// </summary>
        Generation5 = 5,
        /// <summary>
        /// 第六代产品
        /// </summary>
        Generation6 = 6,
        /// <summary>
        /// 第七代产品
        /// </summary>
        Generation7 = 7,
        /// <summary>
        /// 第八代产品
        /// </summary>
        Generation8 = 8,
        /// <summary>
        /// 第七代 713 产品
        /// </summary>
        Generation713 = 713,
        /// <summary>
        /// 未知的一体机型
        /// </summary>
        Unknown = -1,
    }
}
