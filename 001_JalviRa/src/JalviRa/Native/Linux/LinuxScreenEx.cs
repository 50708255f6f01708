/*
 * Wraps an Avalonia Screen, keeping only its display name as Id, null for a null screen.
 */
using Avalonia.Platform;

namespace JalviRa.Native.Linux;

/// <summary>
/// 基础实现，只保证能继续完成之前的功能。
/// </summary>
public class LinuxScreenEx : IScreenEx
{
    public LinuxScreenEx(Screen screen)
    {
        Id = screen?.DisplayName;
    }

    public string? Id { get; }
}
