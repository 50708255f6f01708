using System;
using System.Diagnostics.CodeAnalysis;

namespace JalviRa.Framework.Core;

/// <summary>
/// 表示带值的执行结果，包含结果类型、结果值和可能的异常信息
/// </summary>
/// <typeparam name="T">结果值的类型</typeparam>
public readonly record struct ValueResult<T>
{
    /// <summary>
    /// 获取或初始化结果类型
    /// </summary>
    public required ResultType Type { get; init; }

    /// <summary>
    /// 获取或初始化结果值
    /// </summary>
    public required T? Value { get; init; }

    /// <summary>
    /// 指示操作是否成功完成
    /// </summary>
    [MemberNotNullWhen(true, nameof(Value))]
    public bool IsSuccess => Type == ResultType.Success;

    /// <summary>
    /// 获取与结果相关的异常信息
    /// </summary>
    public Exception? Exception { get; init; }

    /// <summary>
    /// 创建一个表示失败结果的 <see cref="ValueResult{T}"/> 实例
    /// </summary>
    /// <param name="errorMessage">错误信息</param>
    /// <returns>失败的 <see cref="ValueResult{T}"/> 实例</returns>
    public static ValueResult<T> Fail(string errorMessage)
    {
        // The message is wrapped in a new ResultException, so Exception is set on every failure
        // these factories create.
        return new ValueResult<T>
        {
            Type = ResultType.Failed,
            Value = default,
            Exception = new ResultException(errorMessage),
        };
    }

    /// <summary>
    /// 创建一个表示失败结果的 <see cref="ValueResult{T}"/> 实例
    /// </summary>
    /// <param name="exception">异常</param>
    /// <returns>失败的 <see cref="ValueResult{T}"/> 实例</returns>
    public static ValueResult<T> Fail(Exception exception)
    {
        // The exception is stored as given, with no wrapping.
        return new ValueResult<T>
        {
            Type = ResultType.Failed,
            Value = default,
            Exception = exception,
        };
    }

    /// <summary>
    /// 创建一个表示失败结果的 <see cref="ValueResult{T}"/> 实例
    /// </summary>
    /// <param name="exception">异常实例</param>
    /// <param name="errorMessage">补充的错误信息</param>
    /// <returns>失败的 <see cref="ValueResult{T}"/> 实例</returns>
    public static ValueResult<T> Fail(Exception exception, string errorMessage)
    {
        // The given exception becomes the InnerException of a ResultException that carries
        // errorMessage.
        return new ValueResult<T>
        {
            Type = ResultType.Failed,
            Value = default,
            Exception = new ResultException(errorMessage, exception),
        };
    }

    /// <summary>
    /// 隐式转换运算符，允许直接将 <typeparamref name="T"/> 类型的值转换为表示成功的 <see cref="ValueResult{T}"/>
    /// </summary>
    /// <param name="data">要转换的值</param>
    /// <returns><see cref="ValueResult{T}"/> 实例</returns>
    public static implicit operator ValueResult<T>(T data)
    {
        // Any data, including null, yields Success, and Exception is left null.
        return new ValueResult<T>
        {
            Type = ResultType.Success,
            Value = data,
        };
    }

    /// <summary>
    /// 隐式转换运算符，允许将 <see cref="ValueResult{T}"/> 隐式转换为 <see cref="bool"/>
    /// </summary>
    /// <param name="result"><see cref="ValueResult{T}"/> 实例</param>
    /// <returns>是否成功</returns>
    public static implicit operator bool(ValueResult<T> result)
    {
        // This is the same test as IsSuccess, so a result can be used directly in an if condition.
        return result.Type == ResultType.Success;
    }
}
