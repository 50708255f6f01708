/*
 * Windows implementation of IWindowOperation that OS.WindowOperation returns on Windows; its
 * CloseWindowAnimation accepts a native window handle and runs no code.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Controls;
using DotNetCampus.Logging;
using Lsj.Util.Win32;
using Lsj.Util.Win32.BaseTypes;
using Lsj.Util.Win32.Enums;
using static Lsj.Util.Win32.User32;

namespace JalviRa.Native.Windows;

public class WindowOperation : IWindowOperation
{
    public void CloseWindowAnimation(nint windowHandle)
    {
    }
}
