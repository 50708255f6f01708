/*
 * Wraps a file path string as given; Name and Directory are split off with Path helpers, and
 * Exists checks the disk on every read.
 */
using System.IO;

namespace JalviRa.Framework.IO;

public readonly record struct FilePath
{
    private readonly string _fullName;

    public FilePath(string fullPath)
    {
        _fullName = fullPath;
    }

    public string FullName => _fullName;
    public string? Name => Path.GetFileName(_fullName);
    public bool Exists => File.Exists(_fullName);
    public DirectoryPath Directory => new DirectoryPath(Path.GetDirectoryName(_fullName)!);
}
