// Replacement of Sytazo.Configurations: typed configuration sections whose values live in a .coin file
// (Sytazo.Configurations.Core.FileConfigurationRepo).
using System.Globalization;
using System.Runtime.CompilerServices;
using Sytazo.Configurations.Core;

namespace Sytazo.Configurations;

/// <summary>
/// A section of configuration. Its name is the class name without the "Configuration" suffix, and the key of each value
/// is "{section}.{key}" (the property name when the key is left to the caller). Instances come from
/// <see cref="IAppConfigurator.Of{T}"/>; every get reads the file's current value and every set saves the file.
/// </summary>
public abstract class Configuration
{
    private FileConfigurationRepo? _repo;
    private string _section = "";

    internal void Attach(FileConfigurationRepo repo)
    {
        var name = GetType().Name;
        _section = name.EndsWith(nameof(Configuration), StringComparison.Ordinal)
            ? name[..^nameof(Configuration).Length]
            : name;
        _repo = repo;
    }

    /// <summary>
    /// The stored value read as a boolean, or null when there is none or it is not one.
    /// </summary>
    protected bool? GetBoolean([CallerMemberName] string key = "")
        => bool.TryParse(GetString(key), out var value) ? value : null;

    /// <summary>
    /// The stored value read as an integer, or null when there is none or it is not one.
    /// </summary>
    protected int? GetInt32([CallerMemberName] string key = "")
        => int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : null;

    /// <summary>
    /// The stored value, or null when there is none.
    /// </summary>
    protected string? GetString([CallerMemberName] string key = "") => Repo.GetValue(ToKey(key));

    /// <summary>
    /// Stores <paramref name="value"/> and saves the file; null removes the value.
    /// </summary>
    protected void SetValue(bool? value, [CallerMemberName] string key = "") => SetValue(value?.ToString(), key);

    /// <summary>
    /// Stores <paramref name="value"/> and saves the file; null removes the value.
    /// </summary>
    protected void SetValue(string? value, [CallerMemberName] string key = "") => Repo.SetValue(ToKey(key), value);

    private FileConfigurationRepo Repo => _repo
        ?? throw new InvalidOperationException($"{GetType().Name} must be created by IAppConfigurator.Of<T>().");

    private string ToKey(string key) => $"{_section}.{key}";
}

/// <summary>
/// Hands out the configuration sections of one file.
/// </summary>
public interface IAppConfigurator
{
    /// <summary>
    /// The section <typeparamref name="T"/>: the same live instance on every call.
    /// </summary>
    T Of<T>() where T : Configuration, new();
}
