using Avalonia.Media.Imaging;
using JalviRa.Framework.Input.Commands;

namespace JalviRa.UI.SideBars.ViewModels.Apps;

/// <summary>
/// 桌面上的一个文件或文件夹
/// </summary>
public sealed class DesktopFileInfo
{
    /// <summary>
    /// 文件的完整路径，也是它在列表中的标识
    /// </summary>
    public required string FilePath { get; init; }

    /// <summary>
    /// 显示的名称
    /// </summary>
    public required string AppName { get; init; }

    /// <summary>
    /// 打开此文件的命令
    /// </summary>
    public required ActionCommand AppCommand { get; init; }

    /// <summary>
    /// 图标
    /// </summary>
    public required DesktopFileIconInfo IconInfo { get; init; }
}

/// <summary>
/// 桌面文件的图标：一张自带的图，否则按文件类型显示
/// </summary>
public sealed class DesktopFileIconInfo
{
    public DesktopFileType FileType { get; init; }

    public Bitmap? CustomIconBitmap { get; init; }
}
