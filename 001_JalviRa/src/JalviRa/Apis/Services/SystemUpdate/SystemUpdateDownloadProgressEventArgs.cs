/*
 * Immutable snapshot of download progress: bytes so far, the expected total, and failure or
 * completion flags.
 */
using System;

namespace JalviRa.Apis.Services.SystemUpdate;

public class SystemUpdateDownloadProgressEventArgs : EventArgs
{
    public long Downloaded { get; }

    public long Total { get; }

    public bool IsFailed { get; }

    public bool IsDownloaded { get; }

    public SystemUpdateDownloadProgressEventArgs(
        long downloaded,
        long total,
        bool isFailed,
        bool isDownloaded)
    {
        Downloaded = downloaded;
        Total = total;
        IsFailed = isFailed;
        IsDownloaded = isDownloaded;
    }
}
