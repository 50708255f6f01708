/*
 * Deletes directory trees while tolerating read-only files and partial failures. DeleteFolder
 * walks the tree with an explicit stack, deleting files as it goes, then removes the recorded
 * folders in reverse order. DeleteFolderContent empties a folder but keeps the folder itself. Both
 * collect every exception and end by throwing or logging one AggregateException.
 */
using System.IO;
using DotNetCampus.Logging;

namespace JalviRa.Utils.IO;

/// <summary>Delete any folder with or without content.</summary>
public class FolderDeleteHelper
{
    // https://stackoverflow.com/questions/64448/how-to-recursively-delete-a-folder-in-c-sharp
    public static void DeleteFolder(string dirPath, bool throwException = false)
    {
        // A missing folder returns silently, regardless of throwException.
        if (!Directory.Exists(dirPath)) return;

        string root = dirPath;
        var stack = new Stack<string>();
        stack.Push(root);
        var exceptions = new List<Exception>();
        var folderPaths = new List<string>();

        while (stack.Any())
        {
            string path = stack.Pop();
            // Each folder is recorded after its parent. For example, root a with children b and c
            // is recorded as a, c, b, so the reverse loop deletes b, c and then a.
            folderPaths.Add(path);
            try
            {
                foreach (string f in Directory.GetFiles(path))
                {
                    try
                    {
                        // Attributes are reset first so that read-only files can be deleted. A
                        // failure is recorded and the walk continues.
                        File.SetAttributes(f, FileAttributes.Normal);
                        File.Delete(f);
                    }
                    catch (Exception e)
                    {
                        exceptions.Add(e);
                    }
                }
            }
            catch (Exception e)
            {
                exceptions.Add(e);
            }

            try
            {
                foreach (string d in Directory.GetDirectories(path))
                {
                    stack.Push(d);
                }
            }
            catch (Exception e)
            {
                exceptions.Add(e);
            }
        }

        // 极端情况下，可能出现奇怪的FolderPaths顺序如 a\b a a\b\c\d a\b\c，所以在删除文件夹时catch住
        // 如果不catch，所有删除行为会停止，这次软件更新会失败
        try
        {
            //free the empty folders
            for (int i = folderPaths.Count - 1; i >= 0; i--)
            {
                try
                {
                    Directory.Delete(folderPaths[i], true);
                }
                catch (Exception e)
                {
                    exceptions.Add(e);
                }
            }

            // A final attempt on the root. If it fails, the outer handler records the error.
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }
        catch (Exception e)
        {
            exceptions.Add(e);
        }

        // With throwException true, all errors surface as one AggregateException. Otherwise they
        // are logged and the caller sees a normal return.
        if (exceptions.Any())
        {
            var e = new AggregateException(exceptions);
            if (throwException)
            {
                throw e;
            }

            Log.Error($"Error when DeleteFolder {dirPath}", e);
        }
    }

    // https://stackoverflow.com/a/3141633
    public static void DeleteFolderContent(string path, bool throwException = false)
    {
        var exceptions = new List<Exception>();
        try
        {
            foreach (string d in Directory.GetDirectories(path))
            {
                try
                {
                    // Passing true makes each subfolder's failures come back as one
                    // AggregateException, which is nested into this method's list.
                    DeleteFolder(d, true);
                }
                catch (Exception e)
                {
                    exceptions.Add(e);
                }
            }
        }
        catch (Exception e)
        {
            exceptions.Add(e);
        }

        try
        {
            // Subfolders are removed before the folder's own files. A missing path is recorded as
            // an error from the listing call.
            foreach (string f in Directory.GetFiles(path))
            {
                try
                {
                    File.SetAttributes(f, FileAttributes.Normal);
                    File.Delete(f);
                }
                catch (Exception e)
                {
                    exceptions.Add(e);
                }
            }
        }
        catch (Exception e)
        {
            exceptions.Add(e);
        }

        if (exceptions.Any())
        {
            var e = new AggregateException(exceptions);
            if (throwException)
            {
                throw e;
            }

            Log.Error($"Error when DeleteFolder {path}", e);
        }
    }
}
