/*
 * Nests two single-string groups under the root, Desktop and Activete, so each text is read
 * through its group, as in Desktop.VelsatecDesktop.
 */
using System.ComponentModel;

namespace dotnetCampus.Localizations;

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_SideBarSettings
{
    ILocalizedValues_SideBarSettings_Desktop Desktop { get; }
    ILocalizedValues_SideBarSettings_Activete Activete { get; }
}

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_SideBarSettings_Activete
{
    LocalizedString ClassObservation { get; }
}

[EditorBrowsable(EditorBrowsableState.Never)]
public interface ILocalizedValues_SideBarSettings_Desktop
{
    /// <summary>
    /// This member is separate from ILocalizedValues_MiniApp.VelsatecDesktop.
    /// </summary>
    LocalizedString VelsatecDesktop { get; }
}
