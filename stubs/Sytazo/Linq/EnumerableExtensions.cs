// Replacement of Sytazo.Linq: the enumerable helpers the code calls.
namespace Sytazo.Linq;

public static class EnumerableExtensions
{
    /// <summary>
    /// Calls <paramref name="action"/> for each item, in order.
    /// </summary>
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source)
        {
            action(item);
        }
    }

    /// <summary>
    /// The index of the first item that matches <paramref name="predicate"/>, or -1.
    /// </summary>
    public static int FirstIndexOf<T>(this IEnumerable<T> source, Func<T, bool> predicate)
    {
        var index = 0;
        foreach (var item in source)
        {
            if (predicate(item))
            {
                return index;
            }

            index++;
        }

        return -1;
    }
}
