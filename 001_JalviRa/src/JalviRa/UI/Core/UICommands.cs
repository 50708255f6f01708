/*
 * Holds three app-wide commands. They start as null and can only be assigned from inside the
 * assembly.
 */
using JalviRa.UI.Controls;

namespace JalviRa.UI.Core;

public static class UICommands
{
    public static System.Windows.Input.ICommand ShowAllAppsView { get; internal set; } = null!;
    public static System.Windows.Input.ICommand HideAllAppsView { get; internal set; } = null!;
    public static System.Windows.Input.ICommand ResetMiniAppView { get; internal set; } = null!;
}
