/*
 * Wraps a directory path string as given, and Exists asks the file system again on every read.
 */
using System.IO;

namespace JalviRa.Framework.IO;

public readonly record struct DirectoryPath
{
    private readonly string _fullName;

    public DirectoryPath(string fullPath)
    {
        _fullName = fullPath;
    }

    public string FullName => _fullName;
    public bool Exists => Directory.Exists(_fullName);
}
