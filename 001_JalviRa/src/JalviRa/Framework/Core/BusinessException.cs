using System;

namespace JalviRa.Framework.Core;

/// <summary>
/// 业务异常类，用于表示可预见的业务规则违反情况
/// </summary>
public class BusinessException : Exception
{
    /// <summary>
    /// 初始化 <see cref="BusinessException"/> 类的新实例
    /// </summary>
    /// <param name="message">业务描述信息</param>
    public BusinessException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// 初始化 <see cref="BusinessException"/> 类的新实例，并指定内部异常
    /// </summary>
    /// <param name="message">业务描述信息</param>
    /// <param name="innerException">导致当前异常的异常实例</param>
    public BusinessException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
