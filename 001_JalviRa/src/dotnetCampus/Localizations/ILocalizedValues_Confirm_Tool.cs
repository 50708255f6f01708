/*
 * Declares one localized confirmation text as a get-only LocalizedString property.
 */
using System.ComponentModel;

namespace dotnetCampus.Localizations;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_Confirm_Tool
{
    LocalizedString SureToRestore { get; }
}
