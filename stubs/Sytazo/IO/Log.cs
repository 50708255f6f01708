// Replacement of Sytazo.IO: its Log, which writes through DotNetCampus.Logging.
namespace Sytazo.IO;

public static class Log
{
    public static void Info(string message) => DotNetCampus.Logging.Log.Info(message);

    public static void Error(string message) => DotNetCampus.Logging.Log.Error(message);
}
