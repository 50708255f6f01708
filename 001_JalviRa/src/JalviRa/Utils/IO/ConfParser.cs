/*
 * Reads key/value pairs from one bracketed section of INI-style text, taken from a file or a
 * string. Both public overloads return an empty dictionary at once when interestedKeys is an empty
 * list. The file overload also does so when the path is missing or its final link target is gone.
 * Otherwise each hands a reader to the private parser, which scans the lines once and keeps the
 * pairs whose current section equals the requested one. Separator and the two trim switches are
 * init-only and apply to every call.
 */
using System.Collections.Immutable;
using JalviRa.Framework.IO;

namespace JalviRa.Utils.IO;

public class ConfParser
{
    public bool TrimKey { get; init; } = true;
    public bool TrimValue { get; init; } = true;
    public char Separator { get; init; } = '=';

    /// <summary>
    /// 从文件中读取指定区段的数据
    /// </summary>
    /// <param name="file">文件</param>
    /// <param name="section">读取的区段名称</param>
    /// <param name="interestedKeys">感兴趣的键名称，如果非 null，则只读取此集合中的键值对</param>
    /// <returns>以读取键值对数据构成的字典</returns>
    public ImmutableDictionary<string, string> ParseSection(FilePath file, string? section = null, IReadOnlyList<string>? interestedKeys = null)
    {
        if (!System.IO.File.Exists(file.FullName))
        {
            return ImmutableDictionary<string, string>.Empty;
        }

        // ResolveLinkTarget gives null when the path is not a link, which passes the check below;
        // only a link whose final target is missing returns empty.
        var resolvedFile = System.IO.File.ResolveLinkTarget(file.FullName, returnFinalTarget: true);
        if (resolvedFile is { Exists: false })
        {
            return ImmutableDictionary<string, string>.Empty;
        }

        if (interestedKeys?.Count is 0)
        {
            return ImmutableDictionary<string, string>.Empty;
        }
        
        using var fileStream = System.IO.File.OpenRead(file.FullName);
        using var reader = new StreamReader(fileStream, System.Text.Encoding.UTF8);
        return ParseSection(reader, section, interestedKeys);
    }

    /// <summary>
    /// 从字符串中读取指定区段的数据
    /// </summary>
    public ImmutableDictionary<string, string> ParseSection(string text, string? section = null, IReadOnlyList<string>? interestedKeys = null)
    {
        if (interestedKeys?.Count is 0)
        {
            return ImmutableDictionary<string, string>.Empty;
        }
        
        using var reader = new StringReader(text);
        return ParseSection(reader, section, interestedKeys);
    }

    private ImmutableDictionary<string, string> ParseSection(TextReader reader, 
        string? section = null, IReadOnlyList<string>? interestedKeys = null)
    {
        // An empty section name becomes null, which selects the lines before the first header,
        // because currentSection starts as null and a header never sets it back to null.
        section = string.IsNullOrEmpty(section) ? null : section;
        
        var dictionary = new Dictionary<string, string>();
        string? currentSection = null;
        
        for (var line = reader.ReadLine()?.Trim(); line is not null; line = reader.ReadLine()?.Trim())
        {
            // The first separator splits the pair, so with '=' the line Exec=a=b gives key Exec
            // and value a=b. An index of 0 has no key and the line is skipped.
            var separateIndex = line.IndexOf(Separator);
            if (separateIndex > 0)
            {
                if (currentSection == section)
                {
                    var key = line[..separateIndex];
                    key = TrimKey ? key.Trim() : key;

                    var value = line[(separateIndex + 1)..];
                    value = TrimValue ? value.Trim() : value;

                    if (interestedKeys is null || interestedKeys.Contains(key))
                    {
                        // A key repeated within the section keeps its last value.
                        dictionary[key] = value;
                    }
                }
            }
            else if (line.StartsWith('[') && line.EndsWith(']'))
            {
                // [Desktop Entry] becomes Desktop Entry; section names are compared
                // case-sensitively.
                currentSection = line[1..^1];
            }
        }

        return dictionary.ToImmutableDictionary();
    }
}
