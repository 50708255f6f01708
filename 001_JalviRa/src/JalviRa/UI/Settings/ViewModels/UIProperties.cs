/*
 * Sizes and spacing for a layout item. The parameterless constructor leaves every value at its
 * default. The bool constructor picks a shorter preset with tighter margins and corners for
 * multi-screen, and a taller one otherwise.
 */
using Avalonia;

namespace JalviRa.UI.Settings.ViewModels;

public class UIProperties
{
    public UIProperties()
    {
    }

    public UIProperties(bool isMultiScreen)
    {
        if (isMultiScreen)
        {
            Width = 268;
            Height = 102;
            Margin = new Thickness(8);
            Radius = new CornerRadius(4);
        }
        else
        {
            Width = 260;
            Height = 146;
            Margin = new Thickness(12);
            Radius = new CornerRadius(8);
        }
    }

    public int Width { get; init; }

    public int Height { get; init; }

    public Thickness Margin { get; init; }

    public CornerRadius Radius { get; init; }
}
