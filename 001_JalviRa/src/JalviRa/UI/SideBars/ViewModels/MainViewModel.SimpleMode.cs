/*
 * Exposes the simple-mode state object through the main view model.
 */
using dotnetCampus.Localizations;

namespace JalviRa.UI.SideBars.ViewModels;
public partial class MainViewModel
{
    public SimpleModeViewModel SimpleMode { get; }
}
