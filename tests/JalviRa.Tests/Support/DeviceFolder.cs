namespace JalviRa.Tests.Support;

/// <summary>
/// A folder of the board's files (<paramref name="path"/>, e.g. /etc/JalviRa/MiniApps) laid out from stubs/device for
/// a test, as stubs/run.sh lays it out. A folder that is there already (a run of stubs/run.sh leaves it) is moved aside
/// meanwhile; dispose removes the test's folder, runs <paramref name="removed"/>, then puts the other one back.
/// </summary>
internal sealed class DeviceFolder : IDisposable
{
    private readonly string _path;
    private readonly Action? _removed;

    public DeviceFolder(string path, Action? removed = null)
    {
        (_path, _removed) = (path, removed);
        if (Directory.Exists(_path))
        {
            Directory.Move(_path, Aside);
        }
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

    private string Aside => _path + ".jalvira-tests-aside";

    public void Dispose()
    {
        Directory.Delete(_path, true);
        _removed?.Invoke();
        if (Directory.Exists(Aside))
        {
            Directory.Move(Aside, _path);
        }
    }
}
