namespace JalviRa.Apis.Services.Helper;

/// <summary>
/// The outcome of starting the whiteboard.
/// </summary>
public enum StartEasiNoteResult
{
    Success,
    NotFound,
    VersionLow,
}
