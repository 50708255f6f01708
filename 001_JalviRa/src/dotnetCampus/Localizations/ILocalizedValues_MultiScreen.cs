/*
 * Holds one localized message as a get-only LocalizedString property.
 */
using System.ComponentModel;

namespace dotnetCampus.Localizations;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_MultiScreen
{
    LocalizedString OnlyOneScreenPleasePluginMoreScreen { get; }
}
