// Replacement of Lsj.Util.Win32: the Win32 handle and integer types JalviRa's Windows code uses,
// as wrappers laid out as the native types.
namespace Lsj.Util.Win32.BaseTypes;

/// <summary>
/// A window handle.
/// </summary>
public readonly record struct HWND(nint Value)
{
    public static implicit operator HWND(nint value) => new(value);

    public static implicit operator nint(HWND hwnd) => hwnd.Value;
}

/// <summary>
/// A kernel object handle.
/// </summary>
public readonly record struct HANDLE(nint Value)
{
    public static implicit operator HANDLE(nint value) => new(value);

    public static implicit operator nint(HANDLE handle) => handle.Value;
}

/// <summary>
/// A monitor handle.
/// </summary>
public readonly record struct HMONITOR(nint Value)
{
    public static explicit operator HMONITOR(nint value) => new(value);
}

/// <summary>
/// A 32-bit unsigned integer.
/// </summary>
public readonly record struct DWORD(uint Value)
{
    public static explicit operator DWORD(int value) => new((uint)value);
}
