/*
 * Calls a callback whenever files matching a filter change under a directory, using a
 * PhysicalFileProvider in polling mode. A provider change token fires only once, so after each
 * callback the watcher calls Start again to register a fresh token. Stop disposes the current
 * registration.
 */
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Primitives;
using DotNetCampus.Logging;

namespace JalviRa.Utils.IO;

public class DirectoryWatcher
{
    string directoryPath;
    string fileFilter;
    Action onDirectoryChanged;

    private readonly PhysicalFileProvider _fileProvider;
    private IDisposable? _changeTokenRegistration;

    public DirectoryWatcher(string directoryPath, string fileFilter, Action onDirectoryChanged)
    {
        this.directoryPath = directoryPath;
        this.fileFilter = fileFilter;
        this.onDirectoryChanged = onDirectoryChanged;
        _fileProvider = new PhysicalFileProvider(this.directoryPath)
        {
            UsePollingFileWatcher = true,
            UseActivePolling = true
        };
    }

    public void Start()
    {
        // Watch returns NullChangeToken when the filter cannot be watched; such a token never
        // fires, so the watcher logs a warning and stops instead.
        var changeToken = _fileProvider.Watch(fileFilter);
        if (changeToken is NullChangeToken)
        {
            Log.Warn($"[DirectoryWatcher] 监听文件夹 {this.directoryPath} ，文件类型：{fileFilter}, 根目录：{this._fileProvider.Root} 失败，可能是过滤器具有无效的过滤字符或是绝对路径在根目录之外");
            Stop();
            return;
        }

        _changeTokenRegistration = changeToken.RegisterChangeCallback(_ => OnDirectoryChanged(onDirectoryChanged), null);
        Log.Info($"[DirectoryWatcher] 开始监听文件夹 {this.directoryPath} ，文件类型：{fileFilter}, 根目录：{this._fileProvider.Root}");
    }

    public void Stop()
    {
        _changeTokenRegistration?.Dispose();
    }

    private void OnDirectoryChanged(Action action)
    {
        Log.Info($"[DirectoryWatcher] {this.directoryPath} 中{fileFilter} 类型的文件发生变更");
        // Exceptions from the callback are logged and swallowed so that the re-registration below
        // still runs.
        try
        {
            action.Invoke();
        }
        catch (Exception e)
        {
            Log.Error($"[DirectoryWatcher] OnDirectoryChanged 回调异常", e);
        }
        Start();
    }
}
