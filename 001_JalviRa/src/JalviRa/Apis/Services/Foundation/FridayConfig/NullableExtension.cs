/*
 * Null-guarded helpers that run an action or conversion only when the receiver is non-null, so
 * property code can chain optional values without if statements. The overloads split on struct
 * constraints so that nullable value types are unwrapped, by cast or .Value, before the delegate
 * sees them. A null receiver makes DoIfNotNull do nothing and makes ConvertIfNotNull return
 * default.
 */
using System.Runtime.CompilerServices;

namespace JalviRa.Apis.Services.Foundation.FridayConfig;

static class NullableExtension
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void DoIfNotNull<T>(this T? obj, Action<T> action)
    {
        if (obj is not null)
        {
            action.Invoke(obj);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void DoIfNotNull<T>(this T? obj, Action<T> action) where T : struct
    {
        if (obj is not null)
        {
            action.Invoke((T)obj);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TOut? ConvertIfNotNull<TIn, TOut>(this TIn? obj, Func<TIn, TOut?> action)
    {
        if (obj == null)
        {
            return default;
        }

        return action.Invoke(obj);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TOut? ConvertIfNotNull<TIn, TOut>(this TIn? obj, Func<TIn, TOut?> action) where TOut : struct
    {
        if (obj is null)
        {
            return default;
        }

        return action.Invoke(obj);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TOut? ConvertIfNotNull<TIn, TOut>(this TIn? obj, Func<TIn, TOut> action) where TIn : struct
    {
        if (obj is null)
        {
            return default;
        }

        return action.Invoke(obj.Value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TOut? ConvertIfNotNull<TIn, TOut>(this TIn? obj, Func<TIn, TOut?> action) where TIn : struct
        where TOut : struct
    {
        if (obj is null)
        {
            return default;
        }

        return action.Invoke(obj.Value);
    }
}
