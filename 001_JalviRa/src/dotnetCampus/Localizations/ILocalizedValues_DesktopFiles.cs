/*
 * Exposes a single localized title string through a get-only LocalizedString property.
 */
using System.ComponentModel;

namespace dotnetCampus.Localizations;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_DesktopFiles
{
    LocalizedString Title { get; }
}
