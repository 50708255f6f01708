using Avalonia;
using Avalonia.Media;

namespace Sytazo.GurnetUi.Controls;

/// <summary>
/// Base of the radio buttons: Avalonia's RadioButton (GroupName, checked state) with the state brushes of
/// <see cref="ToggleButton"/>, taken over through AddOwner so the RadioButton theme's setters and bindings reach them
/// (by these fields and by name).
/// </summary>
public class RadioButtonBase : Avalonia.Controls.RadioButton
{
    /// <summary>
    /// 定义 <see cref="ToggleButton.HoverForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> HoverForegroundProperty =
        ToggleButton.HoverForegroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="ToggleButton.PressedForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> PressedForegroundProperty =
        ToggleButton.PressedForegroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="ToggleButton.DisabledForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> DisabledForegroundProperty =
        ToggleButton.DisabledForegroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="ToggleButton.CheckedForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedForegroundProperty =
        ToggleButton.CheckedForegroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="ToggleButton.CheckedHoverForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedHoverForegroundProperty =
        ToggleButton.CheckedHoverForegroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="ToggleButton.CheckedDisabledForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedDisabledForegroundProperty =
        ToggleButton.CheckedDisabledForegroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="ToggleButton.HoverBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> HoverBackgroundProperty =
        ToggleButton.HoverBackgroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="ToggleButton.PressedBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> PressedBackgroundProperty =
        ToggleButton.PressedBackgroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="ToggleButton.DisabledBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> DisabledBackgroundProperty =
        ToggleButton.DisabledBackgroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="ToggleButton.CheckedBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedBackgroundProperty =
        ToggleButton.CheckedBackgroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="ToggleButton.CheckedHoverBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedHoverBackgroundProperty =
        ToggleButton.CheckedHoverBackgroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="ToggleButton.CheckedDisabledBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedDisabledBackgroundProperty =
        ToggleButton.CheckedDisabledBackgroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="ToggleButton.HoverBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> HoverBorderBrushProperty =
        ToggleButton.HoverBorderBrushProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="ToggleButton.PressedBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> PressedBorderBrushProperty =
        ToggleButton.PressedBorderBrushProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="ToggleButton.DisabledBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> DisabledBorderBrushProperty =
        ToggleButton.DisabledBorderBrushProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="ToggleButton.CheckedBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedBorderBrushProperty =
        ToggleButton.CheckedBorderBrushProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="ToggleButton.CheckedHoverBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedHoverBorderBrushProperty =
        ToggleButton.CheckedHoverBorderBrushProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="ToggleButton.CheckedDisabledBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedDisabledBorderBrushProperty =
        ToggleButton.CheckedDisabledBorderBrushProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="ToggleButton.DisabledOpacity"/> 属性.
    /// </summary>
    public static readonly StyledProperty<double> DisabledOpacityProperty =
        ToggleButton.DisabledOpacityProperty.AddOwner<RadioButtonBase>();
}
