// Replacement of the dotnetCampus.Localizations runtime (the generated classes under 001's src/dotnetCampus/Localizations
// call it; no source generator): the text provider contract and the localized strings it hands out.
using System.Globalization;

namespace dotnetCampus.Localizations;

/// <summary>
/// Gives the texts of one language by key ("Group.Member").
/// </summary>
public interface ILocalizedStringProvider
{
    /// <summary>
    /// The IETF language tag of the texts, such as "zh-CN".
    /// </summary>
    string IetfLanguageTag { get; }

    /// <summary>
    /// The text for <paramref name="key"/>.
    /// </summary>
    string this[string key] { get; }
}

/// <summary>
/// A text read from a provider; converts to <see cref="string"/>.
/// </summary>
public sealed class LocalizedString(string value)
{
    public override string ToString() => value;

    public static implicit operator string(LocalizedString localizedString) => localizedString.ToString();
}

/// <summary>
/// A text with one format placeholder ("{0}") that is filled in with an argument of type <typeparamref name="T"/>.
/// </summary>
public sealed class LocalizedString<T>(string format)
{
    /// <summary>
    /// The text with its placeholder filled in with <paramref name="arg"/>.
    /// </summary>
    public string ToString(T arg) => string.Format(CultureInfo.CurrentCulture, format, arg);

    public override string ToString() => format;
}

/// <summary>
/// Reads texts from a provider, as the generated classes call it.
/// </summary>
public static class LocalizedStringProviderExtensions
{
    public static LocalizedString Get(this ILocalizedStringProvider provider, string key) => new(provider[key]);

    /// <summary>
    /// A text with no format argument.
    /// </summary>
    public static LocalizedString Get0(this ILocalizedStringProvider provider, string key) => provider.Get(key);

    /// <summary>
    /// A text with one format argument.
    /// </summary>
    public static LocalizedString<T> Get1<T>(this ILocalizedStringProvider provider, string key) => new(provider[key]);
}

/// <summary>
/// Marks the class that holds the localized texts: the default language, and whether its current values raise change
/// notifications. The generated code that it would drive is checked in.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class LocalizedConfigurationAttribute : Attribute
{
    public string? Default { get; set; }

    public bool SupportsNotification { get; set; }
}
