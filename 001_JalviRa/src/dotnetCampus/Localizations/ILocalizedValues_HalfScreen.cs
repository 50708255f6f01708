/*
 * Exposes one localized error message through a get-only LocalizedString property.
 */
using System.ComponentModel;

namespace dotnetCampus.Localizations;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_HalfScreen
{
    LocalizedString EnvironmentErrorCannotHalfScreen { get; }
}
