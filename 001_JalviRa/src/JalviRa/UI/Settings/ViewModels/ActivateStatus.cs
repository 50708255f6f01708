/*
 * Lists the three activation states: not yet activated, activated, and expired.
 */
namespace JalviRa.UI.Settings.ViewModels
{
    public enum ActivateStatus
    {
        Unactivated,
        Activated,
        Expired,
    }
}
