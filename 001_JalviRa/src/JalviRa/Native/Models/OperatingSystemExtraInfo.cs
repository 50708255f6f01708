/*
 * Immutable operating system description: the platform ID plus distribution Id and names, with
 * helpers that test Id against known distributions.
 */
namespace JalviRa.Native.Models;

public readonly record struct OperatingSystemExtraInfo(PlatformID PlatformId)
{
    public required string Id { get; init; }
    
    public required string FullName { get; init; }
    
    /// <summary>
    /// LinuxBackend sets Version only for uos; for other distributions it stays null.
    /// </summary>
    public Version? Version { get; init; }
    
    public string? ReleaseName { get; init; }
    
    public string? LocalizedProductName { get; init; }
    
    [Obsolete($"为了更好的性能，请优先使用 {nameof(OperatingSystem)}.{nameof(OperatingSystem.IsWindows)}() 判断当前系统环境。")]
    public bool IsWindows => PlatformId == PlatformID.Win32NT;
    
    [Obsolete($"为了更好的性能，请优先使用 {nameof(OperatingSystem)}.{nameof(OperatingSystem.IsLinux)}() 判断当前系统环境。")]
    public bool IsLinux => PlatformId == PlatformID.Unix;
    
    /// <summary>
    /// The comparison is ordinal and case-sensitive, so only the exact lowercase Id read from
    /// os-release matches.
    /// </summary>
    public bool IsUos => string.Equals("uos", Id, StringComparison.Ordinal);
    
    public bool IsKylin => string.Equals("kylin", Id, StringComparison.Ordinal);
}
