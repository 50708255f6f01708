/*
 * Holds one value per input device type, built implicitly from a (mouse, touch, pen) tuple.
 */
namespace JalviRa.UI.Utils;

public readonly record struct VariousInputValue<T>(T Mouse, T Touch, T Pen) {
    public static implicit operator VariousInputValue<T>((T, T, T) tuple) {
        return new VariousInputValue<T>(tuple.Item1, tuple.Item2, tuple.Item3);
    }
}
