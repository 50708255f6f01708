// Replacement of the Sytazo library (root namespace): the arguments and handler of a value-changed event.
namespace Sytazo;

/// <summary>
/// A value changed from <see cref="OldValue"/> to <see cref="NewValue"/>.
/// </summary>
public class ValueChangeEventArgs<T>(T oldValue, T newValue) : EventArgs
{
    public T OldValue { get; } = oldValue;

    public T NewValue { get; } = newValue;
}

/// <summary>
/// Handles a value-changed event.
/// </summary>
public delegate void ValueChangedEventHandler<T>(object? sender, ValueChangeEventArgs<T> e);
