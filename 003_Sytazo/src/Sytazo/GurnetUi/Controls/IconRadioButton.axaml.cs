/*
 * Declares a radio button control whose only addition is a styleable Fill brush; its theme class
 * paints the icon shape with it.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Media;

namespace Sytazo.GurnetUi.Controls;

public class IconRadioButton : ImageRadioButtonBase
{
    /// <summary>
    /// Registered as a styled property, so themes and styles can set Fill.
    /// </summary>
    public static readonly StyledProperty<IBrush?> FillProperty =
        AvaloniaProperty.Register<IconRadioButton, IBrush?>(nameof(Fill));

    public IBrush? Fill
    {
        get => GetValue(FillProperty);
        set => SetValue(FillProperty, value);
    }
}
