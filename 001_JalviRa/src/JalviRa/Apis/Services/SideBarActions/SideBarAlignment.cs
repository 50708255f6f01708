namespace JalviRa.Apis.Services.SideBarActions;

/// <summary>
/// The screen edge a side bar sits on.
/// </summary>
public enum SideBarAlignment
{
    Left,
    Right,
}
