/*
 * Converts between Avalonia's HorizontalAlignment and SideBarAlignment, and flips a side bar to
 * the other edge.
 */
using Avalonia.Layout;

namespace JalviRa.Apis.Services.SideBarActions;

public static class SideBarAlignmentExtensions
{
    public static SideBarAlignment ToSideBarAlignment(this HorizontalAlignment alignment)
    {
        // Only Right maps to Right; Left, Center and Stretch all map to Left.
        return alignment switch
        {
            HorizontalAlignment.Right => SideBarAlignment.Right,
            _ => SideBarAlignment.Left
        };
    }

    public static HorizontalAlignment ToHorizontalAlignment(this SideBarAlignment alignment)
    {
        // Any value other than Right maps to Left.
        return alignment switch
        {
            SideBarAlignment.Right => HorizontalAlignment.Right,
            _ => HorizontalAlignment.Left
        };
    }

    public static SideBarAlignment Opposite(this SideBarAlignment alignment)
    {
        // Only Left and Right have an opposite; any other value throws
        // ArgumentOutOfRangeException.
        return alignment switch
        {
            SideBarAlignment.Left => SideBarAlignment.Right,
            SideBarAlignment.Right => SideBarAlignment.Left,
            _ => throw new System.ArgumentOutOfRangeException(nameof(alignment), alignment, null)
        };
    }
}
