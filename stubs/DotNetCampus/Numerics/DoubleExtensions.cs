// Replacement of DotNetCampus.Numerics: comparison of doubles within rounding error.
namespace DotNetCampus.Numerics;

public static class DoubleExtensions
{
    /// <summary>
    /// Whether <paramref name="value"/> and <paramref name="other"/> differ by no more than a millionth of the larger
    /// of them (at least 1), so rounding errors don't count.
    /// </summary>
    public static bool IsAlmostEqual(this double value, double other)
        => value == other
           || Math.Abs(value - other) <= 1e-6 * Math.Max(1d, Math.Max(Math.Abs(value), Math.Abs(other)));
}
