/*
 * Abstracts a close-window animation applied to a window identified by its native handle.
 */
using System;

namespace JalviRa.Native;

public interface IWindowOperation
{
    void CloseWindowAnimation(IntPtr windowHandle);
}
