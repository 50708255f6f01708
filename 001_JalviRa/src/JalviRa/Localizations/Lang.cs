/*
 * Holds the app's localized strings: a fixed zh-CN default set and a current set that can be
 * switched at runtime and notifies listeners. Every provider comes from
 * CreateLocalizedStringProvider. It tries the exact tag first, then a fallback match among
 * SupportedLanguageTags, and last the default's provider. UseCompiledLang sets the current
 * language from the UI culture on Windows while the app is being built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Avalonia;
using DotNetCampus.Logging;
using dotnetCampus.Localizations;
using dotnetCampus.Localizations.Helpers;

namespace JalviRa.Localizations;

[LocalizedConfiguration(
    Default = "zh-CN",
    SupportsNotification = true
)]
public static class Lang
{
    static Lang()
    {
        // This is built first because the en-US provider and the final fallback both read
        // _default; the zh-cn case does not read it, so it can run while _default is still unset.
        _default = new ImmutableLocalizedValues(CreateLocalizedStringProvider("zh-cn"));
        SupportedLanguageTags = [
            "en-US",
            "zh-CN",
        ];
        // SupportedLanguageTags must already be set here, because an unmatched culture name is
        // matched against it through MatchWithFallback.
        _current = new NotifiableLocalizedValues(CreateLocalizedStringProvider(CultureInfo.CurrentUICulture.Name));
    }

    public static IReadOnlyList<string> SupportedLanguageTags { get; }

    public static ILocalizedValues Default => _default;

    public static ILocalizedValues Current => _current;

    public static async ValueTask SetCurrent(string languageTag)
    {
        await _current.SetProvider(CreateLocalizedStringProvider(languageTag));
    }

    public static ILocalizedValues Create(string languageTag)
    {
        return new ImmutableLocalizedValues(CreateLocalizedStringProvider(languageTag));
    }

    private static ILocalizedStringProvider CreateLocalizedStringProvider(string languageTag)
    {
        languageTag.ToLowerInvariant();
        var provider = CreateLocalizedStringProviderCore(languageTag);
        if (provider is not null)
        {
            return provider;
        }

        // Reached only when the tag is neither en-us nor zh-cn, in any casing.
        var fallback = languageTag.MatchWithFallback(SupportedLanguageTags);
        provider = fallback is null ? null : CreateLocalizedStringProviderCore(fallback);
        if (provider is not null)
        {
            return provider;
        }

        return _default.LocalizedStringProvider;
    }

    private static ILocalizedStringProvider? CreateLocalizedStringProviderCore(string languageTag)
    {
        return languageTag.ToLowerInvariant() switch
        {
            "en-us" => new LocalizedStringProvider_EnUs(_default.LocalizedStringProvider),
            "zh-cn" => new LocalizedStringProvider_ZhCn(null),
            _ => null,
        };
    }

    public static AppBuilder UseCompiledLang(this AppBuilder appBuilder)
    {
        if (OperatingSystem.IsWindows())
        {
            var currentCulture = CultureInfo.CurrentUICulture.Name;
            Log.Info($"[Lang] 检测到当前语言为 {currentCulture}");
            // id-ID is rewritten to in-ID before it is applied.
            if (currentCulture is "id-ID")
            {
                currentCulture = "in-ID";
            }

            Log.Info($"[Lang] 调整后的当前语言为 {currentCulture}");
            SetCurrent(currentCulture);
        }
        return appBuilder;
    }

    public static string Get(string key)
        => _current.LocalizedStringProvider[key];

    private static readonly ImmutableLocalizedValues _default;
    private static NotifiableLocalizedValues _current;
}
