/*
 * Pairs each element with its zero-based position, lazily: a, b gives (a, 0), (b, 1).
 */
namespace JalviRa.Utils.Linq;

public static class EnumerableExtensions
{
    public static IEnumerable<(T Value, int Index)> Index<T>(this IEnumerable<T> source)
    {
        var index = 0;
        foreach (var value in source)
        {
            yield return (value, index++);
        }
    }
}
