// Replacement of Sytazo.AppHosting: the host set-up steps that the program calls, the composite logger (file and console,
// on DotNetCampus.Logging) and the localized system default font.
using System.Globalization;
using System.Text;
using Avalonia;
using Avalonia.Media;
using DotNetCampus.Logging;
using DotNetCampus.Logging.Writers;
using SkiaSharp;
using Sytazo.AppHosting.Extensions.EasiStyleLogger;

namespace Sytazo.AppHosting;

public static class MainAppHost
{
    /// <summary>
    /// Builds the program's logger at once and makes it <see cref="Log.Current"/>: the level is
    /// <see cref="EasiStyleCompositeLoggerOptions.DefaultLogLevel"/>, the console is written when
    /// <see cref="EasiStyleCompositeLoggerOptions.LogToConsole"/>, and <paramref name="configure"/> adds the other writers
    /// (<see cref="AddEasiStyleLoggerWriter"/>) or changes the level.
    /// </summary>
    public static AppBuilder UseEasiStyleCompositeLogger(AppBuilder builder, EasiStyleCompositeLoggerOptions options,
        Action<LoggerBuilder> configure)
    {
        var loggerBuilder = new LoggerBuilder().WithLevel(options.DefaultLogLevel);
        if (options.LogToConsole)
        {
            loggerBuilder.AddWriter(new TextWriterLogger(Console.Out, options.ConsoleThreadMode));
        }

        configure(loggerBuilder);
        Log.Current = loggerBuilder.Build();
        Log.Info($"[{options.ProductName}] Started, process {Environment.ProcessId}, arguments: {string.Join(' ', options.MainArgs)}");
        return builder;
    }

    /// <summary>
    /// Adds the product's log file: a new file per process under
    /// {local application data}/{ProductFamilyName}/{ProductName}/Logs, that begins with the product and version.
    /// </summary>
    public static LoggerBuilder AddEasiStyleLoggerWriter(LoggerBuilder builder, ref SimpleEasiLoggerConfiguration configuration)
    {
        var localData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
            Environment.SpecialFolderOption.Create);
        var folder = Path.Combine(localData, configuration.ProductFamilyName, configuration.ProductName, "Logs");
        Directory.CreateDirectory(folder);
        var path = Path.Combine(folder, $"{DateTime.Now:yyyyMMdd-HHmmss}-{Environment.ProcessId}.log");
        var writer = new StreamWriter(path, true, new UTF8Encoding(false));
        writer.WriteLine($">>>>>>>> {configuration.ProductFamilyName} {configuration.ProductName} {configuration.ProductVersion}");
        writer.WriteLine($">>>>>>>> {Environment.OSVersion}, .NET {Environment.Version}, {CultureInfo.CurrentUICulture.Name}");
        writer.Flush();
        return builder.AddWriter(new TextWriterLogger(writer, LogWritingThreadMode.ProducerConsumer));
    }

    /// <summary>
    /// Makes the default font the one the system picks for the UI language's text (Chinese text for the languages
    /// that don't have their own script), when the system has one.
    /// </summary>
    public static AppBuilder UseLocalizedSystemDefaultFont(AppBuilder builder)
    {
        var culture = CultureInfo.CurrentUICulture;
        var language = culture.TwoLetterISOLanguageName is "zh" ? culture.Name : "zh-CN";
        using var typeface = SKFontManager.Default.MatchCharacter(null, SKFontStyle.Normal, [language], '中');
        Log.Info($"[MainAppHost] Default font for {culture.Name}: {typeface?.FamilyName}");
        return typeface is null
            ? builder
            : builder.With(new FontManagerOptions { DefaultFamilyName = typeface.FamilyName });
    }
}
