/*
 * Gives an image button a Fill brush held in Avalonia's property system, so styles and bindings
 * can set it.
 */
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Media;

namespace Sytazo.GurnetUi.Controls;

public partial class IconButton : ImageButtonBase
{
    /// <summary>
    /// No default is given, so Fill starts as null.
    /// </summary>
    public static readonly StyledProperty<IBrush?> FillProperty = AvaloniaProperty.Register<IconButton, IBrush?>(nameof(Fill));

    public IBrush? Fill
    {
        get => GetValue(FillProperty);
        set => SetValue(FillProperty, value);
    }
}
