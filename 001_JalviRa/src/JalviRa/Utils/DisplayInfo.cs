namespace JalviRa.Utils;

/// <summary>
/// One monitor as the display system reports it: its EDID monitor name and its bounds in pixels.
/// </summary>
public class DisplayInfo
{
    /// <summary>
    /// The monitor name from the EDID, e.g. "LH_Monitor"; empty or null when unknown.
    /// </summary>
    public string? EDIDName { get; init; }

    public int Left { get; init; }

    public int Top { get; init; }

    public int Width { get; init; }

    public int Height { get; init; }
}
