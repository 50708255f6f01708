/*
 * Side-panel view model listing the user's desktop folder, most recently written first, and
 * keeping it current. Every refresh, whether from UpdateDataAsync or from the folder watcher, goes
 * through one keep-last reentrancy task. That task scans the folder on a worker thread, then
 * publishes the full list and its first five items on the UI thread. The show switch is stored in
 * the main configuration and mirrored into IsShow. Read errors produce an empty list rather than
 * an exception.
 */
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Threading;
using DotNetCampus.Logging;
using dotnetCampus.Threading.Reentrancy;
using JalviRa.Framework.Input.Commands;
using JalviRa.Framework.Mvvm;
using JalviRa.UI.Core;
using JalviRa.UI.Utils;
using JalviRa.Utils;
using JalviRa.Utils.ComponentModel;
using JalviRa.Utils.IO;
using ReactiveUI;
using static JalviRa.Apis.Esb;

namespace JalviRa.UI.SideBars.ViewModels.Apps;

/// <summary>
/// The desktop files module of the side panel: the most recently changed files and folders of the
/// user's desktop folder, kept current while the folder changes.
/// </summary>
public class DesktopFilesViewModel : ServiceViewModel, ISideBarDataProvider
{
    /// <summary>
    /// How many files fit in the module's row.
    /// </summary>
    private const int ShownFileCount = 5;

    /// <summary>
    /// Shared by UpdateDataAsync and the watcher callback, so a burst of folder changes collapses
    /// into at most one extra scan after the running one.
    /// </summary>
    private readonly ReentrancyTask<bool, bool> _updateDataTask;
    /// <summary>
    /// Created on the first non-design update that finds the desktop folder, and never replaced
    /// afterwards.
    /// </summary>
    private DirectoryWatcher? _watcher;

    public DesktopFilesViewModel()
    {
        // Loads the saved setting by writing the backing field directly, so no change notification
        // is raised during construction.
        _isShow = AppConfigurator.Of<MainConfiguration>().ShowDesktopFiles;
        _updateDataTask = new KeepLastReentrancyTask<bool, bool>(async _ =>
        {
            await UpdateDesktopFiles();
            return true;
        }, true);
    }

    /// <summary>
    /// 桌面文件夹
    /// </summary>
    public static string DesktopFolder => Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

    private bool _isShow;

    public bool IsShow
    {
        get => _isShow;
        private set => this.RaiseAndSetIfChanged(ref _isShow, value);
    }

    /// <summary>
    /// 桌面文件列表是否展示
    /// </summary>
    public void SetIsShow(bool isShow)
    {
        // The configuration is written first and the bound property raised second, so the two
        // agree.
        AppConfigurator.Of<MainConfiguration>().ShowDesktopFiles = isShow;
        IsShow = isShow;
    }

    private ImmutableArray<DesktopFileInfo> _desktopFiles = [];

    /// <summary>
    /// All files and folders of the desktop folder, the most recently changed first.
    /// </summary>
    public ImmutableArray<DesktopFileInfo> DesktopFiles
    {
        get => _desktopFiles;
        private set => this.RaiseAndSetIfChanged(ref _desktopFiles, value);
    }

    /// <summary>
    /// The files the module shows.
    /// </summary>
    public ObservableCollection<DesktopFileInfo> Files { get; } = new();

    public async Task UpdateDataAsync()
    {
        if (Design.IsDesignMode)
        {
            return;
        }

        // The folder is watched from the first update on, so later changes refresh the list while
        // the panel is hidden too.
        if (_watcher is null && Directory.Exists(DesktopFolder))
        {
            _watcher = new DirectoryWatcher(DesktopFolder, "*", () => _ = _updateDataTask.InvokeAsync(true));
            _watcher.Start();
        }

        await _updateDataTask.InvokeAsync(true);
    }

    private async Task UpdateDesktopFiles()
    {
        // The directory scan and image decoding run off the UI thread. Only the assignment of the
        // results happens on it.
        var files = await Task.Run(ReadDesktopFiles);
        await Dispatcher.UIThread.InvokeAsync(() =>
        {
            DesktopFiles = files;
            // Entries are compared by full path. With eight files, only the five newest reach
            // Files, while DesktopFiles keeps all eight.
            Files.UpdateIfChanged(files.Take(ShownFileCount), x => x.FilePath);
        });
    }

    private static ImmutableArray<DesktopFileInfo> ReadDesktopFiles()
    {
        try
        {
            if (!Directory.Exists(DesktopFolder))
            {
                return [];
            }

            // Names starting with a dot and entries with the Hidden attribute are skipped, so
            // ".config" never appears even when it is not marked hidden.
            return new DirectoryInfo(DesktopFolder).EnumerateFileSystemInfos()
                .Where(x => !x.Name.StartsWith('.') && !x.Attributes.HasFlag(FileAttributes.Hidden))
                .OrderByDescending(x => x.LastWriteTimeUtc)
                .Select(ToDesktopFileInfo)
                .ToImmutableArray();
        }
        catch (Exception ex)
        {
            // Any error while enumerating, such as access being denied, yields an empty list, so
            // the refresh still completes with nothing shown.
            Log.Error("[DesktopFiles] Read desktop folder failed.", ex);
            return [];
        }
    }

    private static DesktopFileInfo ToDesktopFileInfo(FileSystemInfo info)
    {
        // Folders are always Folder. For files, "Notes.TXT" has the extension ".TXT", which is
        // lowered to ".txt" and maps to Txt.
        var fileType = info is DirectoryInfo ? DesktopFileType.Folder : GetFileType(info.Extension);
        // The command captures the full path, so clicking it opens whatever is at that path when
        // clicked.
        return new DesktopFileInfo
        {
            FilePath = info.FullName,
            AppName = info.Name,
            AppCommand = new ActionCommand(() => Explorer.OpenLink(info.FullName)),
            IconInfo = new DesktopFileIconInfo
            {
                FileType = fileType,
                // A picture shows itself.
                CustomIconBitmap = fileType is DesktopFileType.Image
                    ? ImageLoader.TryLoadFromFile(info.FullName, UIConstValues.GetUIScaledAppIconSize(40))
                    : null,
            },
        };
    }

    /// <summary>
    /// Matching is case-insensitive through lowering. A file with no extension, or any unlisted
    /// extension, maps to Unknown.
    /// </summary>
    private static DesktopFileType GetFileType(string extension) => extension.ToLowerInvariant() switch
    {
        ".png" or ".jpg" or ".jpeg" or ".bmp" or ".gif" or ".webp" => DesktopFileType.Image,
        ".mp3" or ".wav" or ".m4a" or ".aac" or ".amr" or ".ogg" or ".flac" => DesktopFileType.Audio,
        ".mp4" or ".avi" or ".mkv" or ".mov" or ".wmv" or ".flv" or ".webm" => DesktopFileType.Video,
        ".enb" or ".enbx" => DesktopFileType.Enb,
        ".ppt" or ".pptx" => DesktopFileType.Ppt,
        ".doc" or ".docx" => DesktopFileType.Word,
        ".xls" or ".xlsx" => DesktopFileType.Excel,
        ".pdf" => DesktopFileType.Pdf,
        ".txt" => DesktopFileType.Txt,
        _ => DesktopFileType.Unknown,
    };
}
