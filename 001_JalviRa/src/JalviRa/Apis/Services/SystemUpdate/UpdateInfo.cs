/*
 * Immutable description of an available update, with value equality over its four strings.
 */
using System;

namespace JalviRa.Apis.Services.SystemUpdate;

public class UpdateInfo
{
    public UpdateInfo(string version, string fileSize, string description, string downloadUrl)
    {
        Version = version;
        FileSize = fileSize;
        Description = description;
        DownloadUrl = downloadUrl;
    }

    public string Version { get; }

    public string FileSize { get; }

    public string Description { get; }

    public string DownloadUrl { get; }

    /// <summary>
    /// Equal only when all four strings match exactly; this is how CheckUpdate detects changed
    /// info.
    /// </summary>
    public override bool Equals(object? obj)
    {
        return obj is UpdateInfo other &&
               other.Version == Version &&
               other.FileSize == FileSize &&
               other.Description == Description &&
               other.DownloadUrl == DownloadUrl;
    }

    /// <summary>
    /// The hash covers the same four fields as Equals, which keeps the two consistent.
    /// </summary>
    public override int GetHashCode()
    {
        return HashCode.Combine(Version, FileSize, Description, DownloadUrl);
    }
}
