/*
 * Reads a whole X window property and returns the Xlib-owned buffer in a ref struct whose Dispose
 * frees it with XFree.
 */
using System;
using System.Runtime.Versioning;
using JalviRa.Native.Linux.NativeHelpers;

namespace JalviRa.Native.Linux.NativeWrappers;

[SupportedOSPlatform("linux")]
internal readonly record struct XWindow(nint Display, nint Window)
{
    public XDataDisposable GetProperty(nint atom)
    {
        // Offset 0 and length int.MaxValue request the full property, false leaves it on the
        // window, and requested type 0 accepts any type.
        XLib.XGetWindowProperty(
            Display, Window, atom,
            0, int.MaxValue,
            false, 0,
            out _, out _,
            out var nItems, out _, out var data
        );
        if (data is 0 || nItems is 0)
        {
            return new XDataDisposable(false, 0, 0);
        }

        return new XDataDisposable(true, data, nItems);
    }

    public readonly ref struct XDataDisposable
    {
        public XDataDisposable(bool success, nint data, nint length)
        {
            Success = success;
            Data = data;
            Length = length;
        }

        public readonly bool Success;

        public readonly nint Data;

        /// <summary>
        /// This is the item count reported by Xlib, not a byte count.
        /// </summary>
        public readonly nint Length;

        public void Dispose()
        {
            if (Data is not 0)
            {
                XLib.XFree(Data);
            }
        }
    }
}
