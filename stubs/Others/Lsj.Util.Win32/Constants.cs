// Replacement of Lsj.Util.Win32: NULL and the P/Invoke helpers JalviRa's Windows code uses.
using System.Runtime.InteropServices;

namespace Lsj.Util.Win32;

public static class Constants
{
    /// <summary>
    /// The null pointer or handle.
    /// </summary>
    public const nint NULL = 0;
}

public static class UnsafePInvokeExtensions
{
    /// <summary>
    /// A null reference, for a by-reference parameter that may be NULL.
    /// </summary>
    public static ref T NullRef<T>() => ref System.Runtime.CompilerServices.Unsafe.NullRef<T>();

    /// <summary>
    /// The native size of <typeparamref name="T"/>.
    /// </summary>
    public static int SizeOf<T>() => Marshal.SizeOf<T>();
}
