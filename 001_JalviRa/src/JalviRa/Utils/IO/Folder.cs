/*
 * Provides static directory helpers on System.IO: recursive copy, move, deletion, size totals,
 * file listing, pruning of empty folders and discovery of removable drives. Deletion goes through
 * FolderDeleteHelper, which by default logs failures instead of throwing them. MoveFolder first
 * makes sure the destination's parent exists. It then renames in place when both paths share a
 * root, and otherwise runs Copy and then DeleteFolder. Copy calls DeleteIfOverwrite at every
 * directory level before it recreates the target and recurses.
 */
using System.IO;
using Sytazo.Diagnostics.Trace;
using Sytazo.Linq;
using DotNetCampus.Logging;

namespace JalviRa.Utils.IO;

public static class Folder
{
    /// <summary>
    /// 删除目录及目录下的所有文件和文件夹。.Net 5 提供了 Directory.Delete(path, true)，但会因为文件只读而无法删除。本方法是为解决该问题而引入的。
    /// </summary>
    public static void DeleteFolder(string dirPath, bool throwException = false)
    {
        FolderDeleteHelper.DeleteFolder(dirPath, throwException);
    }

    /// <summary>
    /// 移动目录。如果是相同驱动器的目录，则直接移动；如果是不同驱动器的目录，则先复制，再删除源目录。
    /// </summary>
    public static void MoveFolder(string sourceFolder, string destFolder)
    {
        var tracer = Tracer.BuildLogTracer($"{nameof(Folder)}.{nameof(MoveFolder)}");
        if (!Directory.Exists(sourceFolder))
        {
            tracer.Info($"要移动的源目录“{sourceFolder}”不存在。直接返回");
            return;
        }

        tracer.Debug($"从 {sourceFolder} 移动到 {destFolder}");
        // Only the parent of the destination is created, so Directory.Move can create the target
        // itself on the same root.
        var destParent = Path.GetDirectoryName(Path.TrimEndingDirectorySeparator(destFolder));
        if (!string.IsNullOrEmpty(destParent))
        {
            EnsureDirectoryExisting(destParent);
        }

        // Roots are compared as strings, and Directory.Move cannot cross volumes. For example,
        // "C:\a" and "D:\b" give the roots "C:\" and "D:\", so that pair takes the copy branch.
        if (Path.GetPathRoot(sourceFolder) == Path.GetPathRoot(destFolder))
        {
            tracer.Debug($"源目录 {sourceFolder} 与目标目录 {destFolder} 在相同驱动器，直接移动");
            try
            {
                Directory.Move(sourceFolder, destFolder);
            }
            catch (Exception e)
            {
                tracer.Warning(e);
                throw;
            }
        }
        else
        {
            tracer.Debug($"源目录 {sourceFolder} 与目标目录 {destFolder} 不在相同驱动器，先进行复制，再删除源目录");
            // This branch copies first and then removes the source folder.
            Copy(new DirectoryInfo(sourceFolder), new DirectoryInfo(destFolder), DirectoryOverwriteStrategy.Overwrite);
            // DeleteFolder runs with throwException false. If the source can only be partly
            // removed, the copy stays in place and the move still returns normally.
            DeleteFolder(sourceFolder);
        }
    }

    /// <summary>
    /// 复制文件夹及文件
    /// </summary>
    public static void Copy(DirectoryInfo sourceDirectory, DirectoryInfo targetDirectory,
        DirectoryOverwriteStrategy overwrite = DirectoryOverwriteStrategy.Overwrite)
    {
        if (sourceDirectory == null)
        {
            throw new ArgumentNullException(nameof(sourceDirectory));
        }

        if (targetDirectory == null)
        {
            throw new ArgumentNullException(nameof(targetDirectory));
        }

        var tracer = Tracer.BuildLogTracer($"{nameof(Folder)}.{nameof(Copy)}");
        tracer.Debug($"复制目录，从“{sourceDirectory.FullName}”到“{targetDirectory.FullName}”。");
        // A missing source is not an error. The method returns before DeleteIfOverwrite, so the
        // target is left untouched.
        if (!Directory.Exists(sourceDirectory.FullName))
        {
            tracer.Info($"要复制的源目录“{sourceDirectory.FullName}”不存在。");
            return;
        }

        // This must run before CreateDirectory. DoNotOverwrite throws if the target exists,
        // Overwrite removes the target, and MergeOverwrite keeps its content.
        DeleteIfOverwrite(targetDirectory, overwrite);

        try
        {
            tracer.Debug($"无论是否存在，都创建文件夹。");
            Directory.CreateDirectory(targetDirectory.FullName);

            //复制子文件
            foreach (FileInfo subFile in sourceDirectory.EnumerateFiles())
            {
                string targetFilePath = Path.Combine(targetDirectory.FullName, subFile.Name);
                // Overwrite is true, so under MergeOverwrite a same-named target file is replaced
                // instead of raising IOException.
                subFile.CopyTo(targetFilePath, true);
            }

            //复制子文件夹
            foreach (DirectoryInfo subDirectory in sourceDirectory.EnumerateDirectories())
            {
                string targetFolderPath = Path.Combine(targetDirectory.FullName, subDirectory.Name);
                var to = new DirectoryInfo(targetFolderPath);

                // Subfolders use the same strategy as the top level, so a MergeOverwrite keeps
                // files that exist only in the target subfolders.
                Copy(subDirectory, to, overwrite);
            }
        }
        catch (Exception e)
        {
            // Each recursion level logs the exception before rethrowing it, so a deep failure is
            // logged once per ancestor directory.
            tracer.Warning(e);
            throw;
        }
    }

    /// <summary>
    /// Acts only when the target already exists. An enum value with no case of its own behaves like
    /// MergeOverwrite.
    /// </summary>
    private static void DeleteIfOverwrite(DirectoryInfo targetDirectory, DirectoryOverwriteStrategy overwrite)
    {
        var tracer = Tracer.BuildLogTracer($"{nameof(Folder)}.{nameof(DeleteIfOverwrite)}");
        if (Directory.Exists(targetDirectory.FullName))
        {
            switch (overwrite)
            {
                case DirectoryOverwriteStrategy.DoNotOverwrite:
                    tracer.Debug($"目标目录已经存在，但是要求不被覆盖，抛出异常。");
                    throw new IOException(
                        $"目标目录“{targetDirectory.FullName}”已经存在，如要覆盖，请设置 {nameof(overwrite)} 为 true。");
                case DirectoryOverwriteStrategy.Overwrite:
                    tracer.Debug($"目标目录已经存在，删除。");
                    // Removal failures are only logged inside DeleteFolder, so the copy then
                    // writes over whatever is left.
                    DeleteFolder(targetDirectory.FullName);
                    break;
                case DirectoryOverwriteStrategy.MergeOverwrite:
                default:
                    break;
            }
        }
    }


    /// <summary>
    /// 确保目标文件夹已创建，如果没有，则创建
    /// </summary>
    /// <param name="directory">要确保创建的文件夹目录</param>
    /// <returns></returns>
    public static string EnsureDirectoryExisting(string directory)
    {
        if (!Directory.Exists(directory))
        {
            try
            {
                // Only IOException is caught, for example when a file occupies the path. Other
                // failures, such as access denial, propagate. The path is returned even if
                // creation failed.
                Directory.CreateDirectory(directory);
            }
            catch (IOException e)
            {
                // 极端情况下，可能创建目录失败，如CredentialFolderPath与文件冲突
                Log.Error($"创建目录{directory}失败!", e);
            }
        }

        return directory;
    }

    /// <summary>
    /// 获取文件夹的所有的文件大小加起来，单位B
    /// </summary>
    /// <param name="folder"></param>
    /// <returns></returns>
    public static long GetFolderSpaceSize(string folder)
    {
        long fileSize = 0;
        var folderInfo = new DirectoryInfo(folder);
        // Sums the lengths of the folder's direct files plus each subfolder's recursive total. For
        // example, files of 100 and 50 bytes plus a subfolder holding 25 bytes give 175. A missing
        // folder makes GetFiles throw.
        long folderSize = folderInfo.GetFiles().Sum(i => i.Length);
        fileSize += folderSize;

        long folderSize2 = folderInfo.GetDirectories().Sum(i => GetFolderSpaceSize(i.FullName));
        fileSize += folderSize2;

        return fileSize;
    }

    /// <summary>
    /// 获取文件夹内所有的文件
    /// </summary>
    public static List<string> GetAllFiles(string folder)
    {
        var list = new List<string>();
        var folderInfo = new DirectoryInfo(folder);

        list.AddRange(folderInfo.GetFiles().Select(i => i.FullName));

        folderInfo.GetDirectories().ForEach(i => { list.AddRange(GetAllFiles(i.FullName)); });

        return list;
    }

    /// <summary>
    /// 获取文件夹内所有的文件，并统计文件总大小
    /// </summary>
    public static List<string> GetAllFiles(string folder, out long totalSize)
    {
        List<string> list = new List<string>();
        totalSize = 0;
        var folderInfo = new DirectoryInfo(folder);
        var fileInfos = folderInfo.GetFiles();
        totalSize += fileInfos.Sum(i => i.Length);
        list.AddRange(fileInfos.Select(i => i.FullName));

        foreach (var directoryInfo in folderInfo.GetDirectories())
        {
            // Each subfolder returns its own byte total through the out parameter, so the
            // top-level call reports the size of the whole tree.
            var files = GetAllFiles(directoryInfo.FullName, out long size);
            totalSize += size;
            list.AddRange(files);
        }

        return list;
    }

    /// <summary>
    /// 删除空文件夹
    /// </summary>
    public static void DeleteEmptyFolder(string folder, bool deleteSelf = true)
    {
        if (!Directory.Exists(folder))
        {
            return;
        }

        var folderInfo = new DirectoryInfo(folder);

        // Children are pruned first, so a folder holding only empty subfolders becomes empty and
        // is removed in the same pass. Nested calls always use deleteSelf true, so passing false
        // protects only the top folder.
        foreach (var directoryInfo in folderInfo.GetDirectories())
        {
            DeleteEmptyFolder(directoryInfo.FullName);
        }

        // The contents are read again because the recursion above may have just removed child
        // folders.
        var fileInfos = folderInfo.GetFiles();
        var directoryInfos = folderInfo.GetDirectories();
        if (fileInfos.Length == 0 && directoryInfos.Length == 0 && deleteSelf)
        {
            Directory.Delete(folder);
        }
    }

    /// <summary>
    /// On Windows, returns the roots of ready removable drives. On Linux, returns roots of fixed or
    /// removable drives that are ready and mounted under /media. Any other platform throws.
    /// </summary>
    public static IReadOnlyList<string> GetUsbDrive()
    {
        var 盘符s = DriveInfo.GetDrives();
        if (OperatingSystem.IsWindows())
        {
            return 盘符s.Where(d => d.DriveType == DriveType.Removable && d.IsReady).Select(d => d.RootDirectory.FullName)
                .ToList();
        }
        else if (OperatingSystem.IsLinux())
        {
            var 仅usb盘符s = 盘符s.Where(d => d.DriveType is DriveType.Fixed or DriveType.Removable && d.IsReady && d.RootDirectory.FullName.StartsWith("/media"))
                .ToList();
            Log.Debug(String.Join(Environment.NewLine, 仅usb盘符s.Select(u => u.RootDirectory.FullName)));
            return 仅usb盘符s.Select(d => d.RootDirectory.FullName).ToList();
        }
        throw new NotSupportedException("不支持的操作系统");
    }
}
