namespace JalviRa.Tests.Support;

/// <summary>
/// A folder of the board's files (e.g. /etc/JalviRa/MiniApps) laid out from stubs/device for a test, as stubs/run.sh
/// lays it out; dispose removes it, then runs <c>removed</c>. The machine's own such folders are set aside for the whole
/// run (<see cref="JalviRaFixture"/>), so a test finds only what it lays out.
/// </summary>
internal sealed class DeviceFolder : IDisposable
{
    /// <summary>
    /// The folders of stubs/device, where the board has them.
    /// </summary>
    public static readonly string[] Paths = ["/etc/JalviRa/MiniApps", "/opt/apps/com.brightlane.easiobservation"];

    private readonly string _path;
    private readonly Action? _removed;

    public DeviceFolder(string path, Action? removed = null)
    {
        (_path, _removed) = (path, removed);
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(root.FullName, "stubs", "device")))
        {
            root = root.Parent!;
        }
        var source = Path.Combine(root.FullName, "stubs", "device", _path.TrimStart('/'));
        foreach (var file in Directory.EnumerateFiles(source, "*", SearchOption.AllDirectories))
        {
            var target = Path.Combine(_path, Path.GetRelativePath(source, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target)!);
            File.Copy(file, target);
        }
    }

    public void Dispose()
    {
        Directory.Delete(_path, true);
        _removed?.Invoke();
    }
}
