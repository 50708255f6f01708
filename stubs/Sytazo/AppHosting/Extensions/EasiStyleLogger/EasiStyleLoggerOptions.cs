// Replacement of Sytazo.AppHosting.Extensions.EasiStyleLogger: the settings of the program's logger
// (MainAppHost.UseEasiStyleCompositeLogger and MainAppHost.AddEasiStyleLoggerWriter).
using DotNetCampus.Logging;
using DotNetCampus.Logging.Writers;

namespace Sytazo.AppHosting.Extensions.EasiStyleLogger;

/// <summary>
/// The settings of the composite logger.
/// </summary>
public class EasiStyleCompositeLoggerOptions
{
    /// <summary>
    /// The level below which entries are dropped, unless the builder sets another.
    /// </summary>
    public LogLevel DefaultLogLevel { get; set; } = LogLevel.Information;

    /// <summary>
    /// The program's command line, logged when the logger starts.
    /// </summary>
    public string[] MainArgs { get; set; } = [];

    /// <summary>
    /// Whether entries are also written to the console.
    /// </summary>
    public bool LogToConsole { get; set; }

    /// <summary>
    /// The product name that starts the first entry.
    /// </summary>
    public string ProductName { get; set; } = "";

    /// <summary>
    /// How the console writer writes.
    /// </summary>
    public LogWritingThreadMode ConsoleThreadMode { get; set; }
}

/// <summary>
/// The product whose log file is written: the file goes to
/// {local application data}/{ProductFamilyName}/{ProductName}/Logs, with the product and version in its header.
/// </summary>
public struct SimpleEasiLoggerConfiguration
{
    public string ProductFamilyName { get; set; }

    public string ProductName { get; set; }

    public string ProductVersion { get; set; }
}
