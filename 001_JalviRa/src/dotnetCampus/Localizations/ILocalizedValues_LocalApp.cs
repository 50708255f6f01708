/*
 * Provides the localized strings Fixed and Unfixed as two get-only properties.
 */
using System.ComponentModel;

namespace dotnetCampus.Localizations;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_LocalApp
{
    LocalizedString Unfixed { get; }
    LocalizedString Fixed { get; }
}
