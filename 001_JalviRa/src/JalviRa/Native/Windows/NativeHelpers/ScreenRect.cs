/*
 * Mirrors a Win32 RECT: four sequential ints for left, top, right and bottom edges.
 */
using System.Runtime.InteropServices;

namespace JalviRa.Native.Windows.NativeHelpers;

[StructLayout(LayoutKind.Sequential)]
public struct ScreenRect
{
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;
}
