/*
 * Declares two get-only localized strings, Known and Hint, under one interface.
 */
using System.ComponentModel;

namespace dotnetCampus.Localizations;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Tips
{
    LocalizedString Known { get; }
    LocalizedString Hint { get; }
}
