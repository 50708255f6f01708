// Replacement of Sytazo.Configurations.Core: the store of configuration values in a .coin file.
// The format, as read and written here (UTF-8):
//   > 配置文件                  header and separator lines start with ">"
//   > 版本 1.0
//   >
//   Main.IsSimpleMode           a key line,
//   True                        its value (one line per line of the value; a value line that starts with ">" or "?"
//   >                           is written with one more "?" in front), and a ">" line after each value.
using System.Collections.Concurrent;
using System.Text;

namespace Sytazo.Configurations.Core;

/// <summary>
/// Creates configuration stores.
/// </summary>
public static class ConfigurationFactory
{
    /// <summary>
    /// The store kept in the .coin file at <paramref name="path"/>, read now (empty if the file does not exist), read
    /// again when another process changed it, and written on every change.
    /// </summary>
    public static FileConfigurationRepo FromFile(string path) => new(path);
}

/// <summary>
/// Configuration values kept in one .coin file.
/// </summary>
public sealed class FileConfigurationRepo
{
    private readonly string _path;
    private readonly Lock _lock = new();
    private Dictionary<string, string> _values = [];

    /// <summary>
    /// The file's write time when it was last read or written: a change by another process is read before the next use.
    /// </summary>
    private DateTime _readAt = DateTime.MinValue;

    internal FileConfigurationRepo(string path)
    {
        _path = Path.GetFullPath(path);
        Refresh();
    }

    private void Refresh()
    {
        var writtenAt = File.GetLastWriteTimeUtc(_path);
        if (writtenAt != _readAt)
        {
            _values = File.Exists(_path) ? Read(File.ReadAllLines(_path, Encoding.UTF8)) : [];
            _readAt = writtenAt;
        }
    }

    /// <summary>
    /// A configurator whose sections read and write this store.
    /// </summary>
    public IAppConfigurator CreateAppConfigurator() => new AppConfigurator(this);

    internal string? GetValue(string key)
    {
        lock (_lock)
        {
            Refresh();
            return _values.GetValueOrDefault(key);
        }
    }

    internal void SetValue(string key, string? value)
    {
        lock (_lock)
        {
            Refresh();
            if (value is null)
            {
                _values.Remove(key);
            }
            else
            {
                _values[key] = value;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(_path)!);
            var temporary = _path + ".tmp";
            File.WriteAllText(temporary, Write(_values), new UTF8Encoding(false));
            File.Move(temporary, _path, true);
            _readAt = File.GetLastWriteTimeUtc(_path);
        }
    }

    private static Dictionary<string, string> Read(string[] lines)
    {
        var values = new Dictionary<string, string>();
        string? key = null;
        var value = new List<string>();
        foreach (var line in lines)
        {
            if (line.StartsWith('>'))
            {
                if (key is not null)
                {
                    values[key] = string.Join('\n', value);
                }

                key = null;
                value.Clear();
            }
            else if (key is null)
            {
                key = line.Length > 0 ? line : null;
            }
            else
            {
                value.Add(line.StartsWith('?') ? line[1..] : line);
            }
        }

        if (key is not null)
        {
            values[key] = string.Join('\n', value);
        }

        return values;
    }

    private static string Write(Dictionary<string, string> values)
    {
        var builder = new StringBuilder();
        builder.Append("> 配置文件\n> 版本 1.0\n>\n");
        foreach (var (key, value) in values)
        {
            builder.Append(key).Append('\n');
            foreach (var line in value.ReplaceLineEndings("\n").Split('\n'))
            {
                builder.Append(line.StartsWith('>') || line.StartsWith('?') ? "?" : "").Append(line).Append('\n');
            }

            builder.Append(">\n");
        }

        return builder.ToString();
    }

    private sealed class AppConfigurator(FileConfigurationRepo repo) : IAppConfigurator
    {
        private readonly ConcurrentDictionary<Type, Configuration> _configurations = new();

        public T Of<T>() where T : Configuration, new()
            => (T)_configurations.GetOrAdd(typeof(T), _ =>
            {
                var configuration = new T();
                configuration.Attach(repo);
                return configuration;
            });
    }
}
