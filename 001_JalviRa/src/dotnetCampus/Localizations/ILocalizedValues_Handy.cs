/*
 * Groups four get-only localized labels. Implementers supply each value, and callers can only read
 * them.
 */
using System.ComponentModel;

namespace dotnetCampus.Localizations;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Handy
{
    LocalizedString Windows { get; }
    LocalizedString Input { get; }
    LocalizedString Home { get; }
    LocalizedString AllApps { get; }
}
