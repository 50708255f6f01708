// Replacement of the dotnetCampus.Localizations runtime helpers: finds the supported language closest to a wanted one.
namespace dotnetCampus.Localizations.Helpers;

public static class LanguageTagExtensions
{
    /// <summary>
    /// The tag in <paramref name="supportedLanguageTags"/> that best fits <paramref name="languageTag"/>, ignoring case:
    /// the same tag, else the first one with the same language and the most leading subtags in common
    /// ("zh-Hans-CN" finds "zh-Hans" or "zh-CN"; "en-GB" finds "en-US"); null if no supported tag has its language.
    /// </summary>
    public static string? MatchWithFallback(this string languageTag, IReadOnlyList<string> supportedLanguageTags)
    {
        var wanted = languageTag.Split('-', '_');
        string? best = null;
        var bestCount = 0;
        foreach (var supported in supportedLanguageTags)
        {
            if (string.Equals(supported, languageTag, StringComparison.OrdinalIgnoreCase))
            {
                return supported;
            }

            var subtags = supported.Split('-', '_');
            var count = 0;
            while (count < wanted.Length && count < subtags.Length
                   && string.Equals(wanted[count], subtags[count], StringComparison.OrdinalIgnoreCase))
            {
                count++;
            }

            if (count > bestCount)
            {
                best = supported;
                bestCount = count;
            }
        }

        return best;
    }
}
