namespace JalviRa.Apis.Services.SeewoAI;

/// <summary>
/// The computing device model, recognised by the end of the CCS agent's name ("Seewo-DF15", "Seewo-DF16").
/// </summary>
public enum AIDeviceType
{
    /// <summary>
    /// The DF15 computing box.
    /// </summary>
    DF15,

    /// <summary>
    /// The DF16 computing box.
    /// </summary>
    DF16,
}
