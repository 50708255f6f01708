/*
 * Mirrors Xlib's XClassHint in sequential layout: native string pointers for name and class.
 */
using System;
using System.Runtime.InteropServices;

namespace JalviRa.Native.Linux.NativeHelpers;

[StructLayout(LayoutKind.Sequential)]
public struct XClassHint
{
    public IntPtr res_name;
    public IntPtr res_class;
}
