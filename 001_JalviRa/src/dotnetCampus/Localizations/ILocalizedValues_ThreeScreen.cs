/*
 * Flattens six localized labels into one interface. Clone and Extend are plain strings here, not
 * groups.
 */
using System.ComponentModel;

namespace dotnetCampus.Localizations;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_ThreeScreen
{
    LocalizedString Clone { get; }
    LocalizedString Extend { get; }
    LocalizedString ScreenMode { get; }
    LocalizedString Switcher { get; }
    LocalizedString CrossScreenPlay { get; }
    LocalizedString BlackBoard { get; }
}
