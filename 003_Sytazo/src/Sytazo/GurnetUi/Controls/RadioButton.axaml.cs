/*
 * Extends RadioButtonBase with four Avalonia styled properties for laying out its text: line
 * height, trimming, wrapping and alignment. Each CLR property only reads or writes its registered
 * styled property, so values can also come from styles and bindings.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Media;

namespace Sytazo.GurnetUi.Controls;

public class RadioButton : RadioButtonBase
{
    /// <summary>
    /// 行高
    /// </summary>
    public double LineHeight
    {
        // An unset value reads back as the registered default of 32.
        get { return GetValue(LineHeightProperty); }
        set { SetValue(LineHeightProperty, value); }
    }

    /// <summary>
    /// Registered with RadioButton as owner; the default line height is 32.
    /// </summary>
    public static readonly StyledProperty<double> LineHeightProperty =
        AvaloniaProperty.Register<RadioButton, double>(nameof(LineHeight),32);

    /// <summary>
    /// 文本裁剪
    /// </summary>
    public TextTrimming TextTrimming
    {
        get { return GetValue(TextTrimmingProperty); }
        set { SetValue(TextTrimmingProperty, value); }
    }

    /// <summary>
    /// Defaults to TextTrimming.None, so text is not trimmed until another value is set.
    /// </summary>
    public static readonly StyledProperty<TextTrimming> TextTrimmingProperty =
        AvaloniaProperty.Register<RadioButton, TextTrimming>(nameof(TextTrimming), TextTrimming.None);

    /// <summary>
    /// 文本换行
    /// </summary>
    public TextWrapping TextWrapping
    {
        get { return GetValue(TextWrappingProperty); }
        set { SetValue(TextWrappingProperty, value); }
    }

    /// <summary>
    /// No default is passed, so default(TextWrapping) applies until set.
    /// </summary>
    public static readonly StyledProperty<TextWrapping> TextWrappingProperty =
        AvaloniaProperty.Register<RadioButton, TextWrapping>(nameof(TextWrapping));

    /// <summary>
    /// 文本对齐
    /// </summary>
    public TextAlignment TextAlignment
    {
        get { return GetValue(TextAlignmentProperty); }
        set { SetValue(TextAlignmentProperty, value); }
    }

    /// <summary>
    /// Registered without an explicit default, like TextWrapping.
    /// </summary>
    public static readonly StyledProperty<TextAlignment> TextAlignmentProperty =
        AvaloniaProperty.Register<RadioButton, TextAlignment>(nameof(TextAlignment));
}
