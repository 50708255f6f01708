// Replacement of Sytazo.AppHosting.Extensions.Configuration: the program's own facts.
using System.Reflection;

namespace Sytazo.AppHosting.Extensions.Configuration;

/// <summary>
/// Facts about the program.
/// </summary>
public interface IAppInfo
{
    /// <summary>
    /// The program's version, such as "6.0.0.2270".
    /// </summary>
    string Version { get; }
}

/// <summary>
/// The facts of the program built as <paramref name="assembly"/>.
/// </summary>
public class AppInfo(Assembly assembly) : IAppInfo
{
    /// <summary>
    /// The assembly version.
    /// </summary>
    public string Version { get; } = assembly.GetName().Version?.ToString() ?? "0.0.0.0";
}
