// Replacement of Sytazo.X11: Xlib's base types as typed wrappers, laid out as Xlib lays them out
// (XID and Atom are unsigned longs, Bool is an int).
namespace Sytazo.X11.BaseTypes;

/// <summary>
/// The opaque Display of Xlib, only pointed to (<see cref="P{T}"/>).
/// </summary>
public struct Display;

/// <summary>
/// A native pointer to a <typeparamref name="T"/>.
/// </summary>
public readonly record struct P<T>(nint Value)
{
    public static implicit operator P<T>(nint value) => new(value);

    public static explicit operator nint(P<T> pointer) => pointer.Value;
}

/// <summary>
/// An X window id.
/// </summary>
public readonly record struct Window(nint Value)
{
    public static implicit operator Window(nint value) => new(value);

    public static implicit operator nint(Window window) => window.Value;
}

/// <summary>
/// An X atom.
/// </summary>
public readonly record struct Atom(nint Value)
{
    public static implicit operator Atom(nint value) => new(value);
}

/// <summary>
/// Xlib's Bool: an int, 0 or 1.
/// </summary>
public readonly record struct Bool(int Value)
{
    public static implicit operator Bool(bool value) => new(value ? 1 : 0);
}
