/*
 * Declares two get-only localized strings, Title and NoRecentApps.
 */
using System.ComponentModel;

namespace dotnetCampus.Localizations;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_ProcessManager
{
    LocalizedString Title { get; }

    LocalizedString NoRecentApps { get; }
}
