/*
 * Declares a single get-only localized string named More, hidden from IntelliSense completion.
 */
using System.ComponentModel;

namespace dotnetCampus.Localizations;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Iot
{
    LocalizedString More { get; }
}
