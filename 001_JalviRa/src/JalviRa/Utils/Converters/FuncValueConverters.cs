using Avalonia.Data.Converters;
using Avalonia.Media;

namespace JalviRa.Utils.Converters;

/// <summary>
/// One-line converters for bindings in markup.
/// </summary>
public static class FuncValueConverters
{
    /// <summary>
    /// bool -> double
    /// </summary>
    public static FuncValueConverter<bool, double> BoolToDoubleConverter { get; } =
        new(value => value ? 1d : 0d);

    /// <summary>
    /// bools -> double
    /// </summary>
    public static FuncMultiValueConverter<bool, double> AllToDoubleConverter { get; } =
        new(values => values.All(value => value) ? 1d : 0d);

    /// <summary>
    /// Path data (<see cref="string"/>) to <see cref="Geometry"/> converter.
    /// </summary>
    public static FuncValueConverter<string, Geometry> StringToGeometryConverter { get; } =
        new(s => s is not null ? Geometry.Parse(s) : null);

    /// <summary>
    /// int -> bool
    /// </summary>
    public static FuncValueConverter<int, bool> CountIsZeroConverter { get; } =
          new(count => count == 0);
}
