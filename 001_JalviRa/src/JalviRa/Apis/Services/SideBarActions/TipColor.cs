namespace JalviRa.Apis.Services.SideBarActions;

/// <summary>
/// The colour of a toast's tip mark: blue for information, orange for a warning.
/// </summary>
public enum TipColor
{
    None,
    Blue,
    Orange,
}
