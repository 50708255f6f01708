/*
 * Same members as ILocalizedValues_EasiNote5, but in a separate type with its own values.
 */
using System.ComponentModel;

namespace dotnetCampus.Localizations;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_EasiNote5C
{
    LocalizedString VersionLow { get; }
    LocalizedString NotFound { get; }
}
