using System.Diagnostics.CodeAnalysis;

namespace JalviRa.Utils;

public static class StringExtensions
{
    /// <summary>
    /// Like <see cref="string.Substring(int, int)"/>, but cut to what the string holds: ("abc", 1, 10) gives "bc",
    /// and a start past the end gives "".
    /// </summary>
    public static string SubstringSafe(this string value, int startIndex, int length)
    {
        startIndex = Math.Clamp(startIndex, 0, value.Length);
        return value.Substring(startIndex, Math.Clamp(length, 0, value.Length - startIndex));
    }

    /// <summary>
    /// <see cref="string.IsNullOrEmpty(string)"/> as an extension.
    /// </summary>
    public static bool IsNullOrEmpty([NotNullWhen(false)] this string? value) => string.IsNullOrEmpty(value);
}
