/*
 * Declares two get-only localized strings, VersionLow and NotFound, under one interface.
 */
using System.ComponentModel;

namespace dotnetCampus.Localizations;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_EasiNote5
{
    LocalizedString VersionLow { get; }
    LocalizedString NotFound { get; }
}
