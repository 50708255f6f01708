/*
 * Sets up an Avalonia app's logging in one call: a composite logger at Information level, given
 * the command-line arguments, with console output only when the caller asks, plus a writer built
 * from a fixed product configuration and then any caller setup. Leaving the console choice null
 * logs a warning afterwards.
 */
using System;

using Avalonia;

using Sytazo.AppHosting.Extensions.EasiStyleLogger;

using DotNetCampus.Logging.Writers;

namespace Sytazo.AppHosting;

internal static class EasiStyleCompositeLoggerExtensions
{
    public static AppBuilder UseGeneratedEasiStyleLogger(this AppBuilder builder, bool? logToReleaseConsole = null, Action<DotNetCampus.Logging.LoggerBuilder>? loggerBuilder = null)
    {
        MainAppHost.UseEasiStyleCompositeLogger(builder, new EasiStyleCompositeLoggerOptions
        {
            DefaultLogLevel = DotNetCampus.Logging.LogLevel.Information,
            MainArgs = Environment.GetCommandLineArgs(),
            LogToConsole = logToReleaseConsole ?? false,
            ProductName = "JalviRa",
            ConsoleThreadMode = LogWritingThreadMode.ProducerConsumer,
        }, b =>
        {
            var configuration = new SimpleEasiLoggerConfiguration
            {
                ProductFamilyName = "Velsatec",
                ProductName = "JalviRa",
                ProductVersion = "6.0.0.2270"
            };
            MainAppHost.AddEasiStyleLoggerWriter(b, ref configuration);
            // Runs after the built-in writer is added, so caller setup comes last.
            loggerBuilder?.Invoke(b);
        });

        // Null leaves console output off, and the warning asks for an explicit true or false.
        if (logToReleaseConsole is null)
        {
            DotNetCampus.Logging.Log.Warn("[Log] 若要在 release 下也能在控制台输出日志，请指定 UseGeneratedEasiStyleLogger 方法中 logToReleaseConsole 参数为 true；若要消除此警告，请将其指定为 false。文件日志不受此参数影响，日志始终会输出到文件中。", null);
        }
        return builder;
    }
}
