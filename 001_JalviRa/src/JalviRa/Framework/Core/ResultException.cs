using System;

namespace JalviRa.Framework.Core;

/// <summary>
/// 结果异常类，用于表示操作过程中发生的错误和异常情况
/// </summary>
public class ResultException : Exception
{
    /// <summary>
    /// 初始化 <see cref="ResultException"/> 类的新实例
    /// </summary>
    public ResultException() : base()
    {
    }

    /// <summary>
    /// 初始化 <see cref="ResultException"/> 类的新实例，并指定错误信息
    /// </summary>
    /// <param name="message">错误信息</param>
    public ResultException(string message) : base(message)
    {
    }

    /// <summary>
    /// 初始化 <see cref="ResultException"/> 类的新实例，并指定错误信息和导致当前异常的异常实例
    /// </summary>
    /// <param name="message">错误信息</param>
    /// <param name="innerException">导致当前异常的异常实例</param>
    public ResultException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
