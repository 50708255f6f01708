/*
 * Applies the localized system default font to the Avalonia app builder, depending on the current
 * UI culture.
 */
using Avalonia;
using Sytazo.AppHosting;

namespace JalviRa.Startup;

/// <summary>
/// 字体的启动配置
/// </summary>
public static class FontStartup
{
    /// <summary>
    /// 配置字体
    /// </summary>
    /// <param name="builder"></param>
    /// <returns></returns>
    public static AppBuilder ConfigDefaultFont(this AppBuilder builder)
    {
        // 优先用系统的
        // 虽然 Avalonia 中文和英文混合使用用雅黑字体会有一点点奇怪，但用系统默认的会统一一些，目前满足需求
        var twoLetterISOLanguageName = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        // zh-CN and zh-TW both match as "zh", and en-US matches as "en"; any other language, such
        // as ja-JP, leaves the builder's font unchanged.
        var uiUsingSimplifiedChinese = twoLetterISOLanguageName is "zh" or "en";
        if (uiUsingSimplifiedChinese)
        {
            MainAppHost.UseLocalizedSystemDefaultFont(builder);
        }

        return builder;
    }
}
