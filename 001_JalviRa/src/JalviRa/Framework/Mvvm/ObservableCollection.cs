/*
 * Adds nothing to AvaloniaList; it only gives the list this name.
 */
using Avalonia.Collections;

namespace JalviRa.Framework.Mvvm;

public class ObservableCollection<T> : AvaloniaList<T>
{
}
