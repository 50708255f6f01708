using System.Runtime.InteropServices;

namespace JalviRa.Native.Windows.NativeHelpers;

/// <summary>
/// What a .lnk shortcut file holds, as read by <see cref="WindowExtension.GetShortcutInfo"/>.
/// </summary>
public class ShortcutInfo
{
    /// <summary>
    /// The .lnk file itself.
    /// </summary>
    public string Path { get; set; } = "";

    /// <summary>
    /// The file name without ".lnk".
    /// </summary>
    public string Name { get; set; } = "";

    public string Target { get; set; } = "";

    public string Arguments { get; set; } = "";

    public string WorkingDirectory { get; set; } = "";

    public string Description { get; set; } = "";

    public string IconLocation { get; set; } = "";

    public int IconIndex { get; set; }
}

/// <summary>
/// The shell's link object (CLSID_ShellLink); it implements IShellLink and IPersistFile.
/// </summary>
[ComImport]
[Guid("00021401-0000-0000-C000-000000000046")]
internal class ShellLink;
