/*
 * Returns a view's DataContext cast to the requested type, and throws InstanceNotReadyException
 * otherwise.
 */
using Avalonia;
using Sytazo.Contracts;

namespace JalviRa.UI.Utils;

public static class MvvmExtensions
{
    /// <summary>
    /// 获取视图中指定类型的上下文（<paramref name="view"/>.DataContext）。
    /// </summary>
    /// <typeparam name="T">上下文类型。</typeparam>
    /// <param name="view"></param>
    /// <returns></returns>
    /// <exception cref="InstanceNotReadyException"></exception>
    public static T EnsureDataContext<T>(this StyledElement view)
    {
        if (view.DataContext is T t) return t;
        // Null and wrong-type contexts throw separately, so the message names which case happened
        // along with the view's type and Name.
        if (view.DataContext is null)
            throw new InstanceNotReadyException(
                $"{view.GetType().Name}({view.Name}) 的 DataContext 未被设置（null）。");
        throw new InstanceNotReadyException(
            $"{view.GetType().Name}({view.Name}) 的 DataContext 尚未设置成所需的类型 {typeof(T).Name}");
    }
}
