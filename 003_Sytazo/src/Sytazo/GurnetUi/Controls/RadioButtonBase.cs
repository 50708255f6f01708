using Avalonia;
using Avalonia.Media;

namespace Sytazo.GurnetUi.Controls;

/// <summary>
/// Base of the radio buttons: Avalonia's RadioButton (GroupName, checked state) with the state brushes of
/// <see cref="ToggleButton"/>, taken over through AddOwner so the RadioButton theme's setters and bindings reach them.
/// </summary>
public class RadioButtonBase : Avalonia.Controls.RadioButton
{
    /// <summary>
    /// 定义 <see cref="HoverForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> HoverForegroundProperty =
        ToggleButton.HoverForegroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="PressedForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> PressedForegroundProperty =
        ToggleButton.PressedForegroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="DisabledForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> DisabledForegroundProperty =
        ToggleButton.DisabledForegroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="CheckedForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedForegroundProperty =
        ToggleButton.CheckedForegroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="CheckedHoverForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedHoverForegroundProperty =
        ToggleButton.CheckedHoverForegroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="CheckedDisabledForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedDisabledForegroundProperty =
        ToggleButton.CheckedDisabledForegroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="HoverBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> HoverBackgroundProperty =
        ToggleButton.HoverBackgroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="PressedBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> PressedBackgroundProperty =
        ToggleButton.PressedBackgroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="DisabledBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> DisabledBackgroundProperty =
        ToggleButton.DisabledBackgroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="CheckedBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedBackgroundProperty =
        ToggleButton.CheckedBackgroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="CheckedHoverBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedHoverBackgroundProperty =
        ToggleButton.CheckedHoverBackgroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="CheckedDisabledBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedDisabledBackgroundProperty =
        ToggleButton.CheckedDisabledBackgroundProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="HoverBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> HoverBorderBrushProperty =
        ToggleButton.HoverBorderBrushProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="PressedBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> PressedBorderBrushProperty =
        ToggleButton.PressedBorderBrushProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="DisabledBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> DisabledBorderBrushProperty =
        ToggleButton.DisabledBorderBrushProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="CheckedBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedBorderBrushProperty =
        ToggleButton.CheckedBorderBrushProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="CheckedHoverBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedHoverBorderBrushProperty =
        ToggleButton.CheckedHoverBorderBrushProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="CheckedDisabledBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedDisabledBorderBrushProperty =
        ToggleButton.CheckedDisabledBorderBrushProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 定义 <see cref="DisabledOpacity"/> 属性.
    /// </summary>
    public static readonly StyledProperty<double> DisabledOpacityProperty =
        ToggleButton.DisabledOpacityProperty.AddOwner<RadioButtonBase>();

    /// <summary>
    /// 获取或设置按钮在鼠标悬停状态下的字体颜色画刷.
    /// </summary>
    public IBrush? HoverForeground
    {
        get => GetValue(HoverForegroundProperty);
        set => SetValue(HoverForegroundProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在鼠标按下状态下的字体颜色画刷.
    /// </summary>
    public IBrush? PressedForeground
    {
        get => GetValue(PressedForegroundProperty);
        set => SetValue(PressedForegroundProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在禁用状态下的字体颜色画刷.
    /// </summary>
    public IBrush? DisabledForeground
    {
        get => GetValue(DisabledForegroundProperty);
        set => SetValue(DisabledForegroundProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在选中状态的字体颜色画刷.
    /// </summary>
    public IBrush? CheckedForeground
    {
        get => GetValue(CheckedForegroundProperty);
        set => SetValue(CheckedForegroundProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在选中状态下且鼠标悬停状态下的字体颜色画刷.
    /// </summary>
    public IBrush? CheckedHoverForeground
    {
        get => GetValue(CheckedHoverForegroundProperty);
        set => SetValue(CheckedHoverForegroundProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在禁用且选中状态下的字体颜色画刷.
    /// </summary>
    public IBrush? CheckedDisabledForeground
    {
        get => GetValue(CheckedDisabledForegroundProperty);
        set => SetValue(CheckedDisabledForegroundProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在鼠标悬停状态下的背景画刷.
    /// </summary>
    public IBrush? HoverBackground
    {
        get => GetValue(HoverBackgroundProperty);
        set => SetValue(HoverBackgroundProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在鼠标按下状态下的背景画刷.
    /// </summary>
    public IBrush? PressedBackground
    {
        get => GetValue(PressedBackgroundProperty);
        set => SetValue(PressedBackgroundProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在禁用状态下的背景画刷.
    /// </summary>
    public IBrush? DisabledBackground
    {
        get => GetValue(DisabledBackgroundProperty);
        set => SetValue(DisabledBackgroundProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在选中状态的背景画刷.
    /// </summary>
    public IBrush? CheckedBackground
    {
        get => GetValue(CheckedBackgroundProperty);
        set => SetValue(CheckedBackgroundProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在选中状态下且鼠标悬停状态下的背景画刷.
    /// </summary>
    public IBrush? CheckedHoverBackground
    {
        get => GetValue(CheckedHoverBackgroundProperty);
        set => SetValue(CheckedHoverBackgroundProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在禁用且选中状态下的背景画刷.
    /// </summary>
    public IBrush? CheckedDisabledBackground
    {
        get => GetValue(CheckedDisabledBackgroundProperty);
        set => SetValue(CheckedDisabledBackgroundProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在鼠标悬停状态下的边框画刷.
    /// </summary>
    public IBrush? HoverBorderBrush
    {
        get => GetValue(HoverBorderBrushProperty);
        set => SetValue(HoverBorderBrushProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在鼠标按下状态下的边框画刷.
    /// </summary>
    public IBrush? PressedBorderBrush
    {
        get => GetValue(PressedBorderBrushProperty);
        set => SetValue(PressedBorderBrushProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在禁用状态下的边框画刷.
    /// </summary>
    public IBrush? DisabledBorderBrush
    {
        get => GetValue(DisabledBorderBrushProperty);
        set => SetValue(DisabledBorderBrushProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在选中状态的边框画刷.
    /// </summary>
    public IBrush? CheckedBorderBrush
    {
        get => GetValue(CheckedBorderBrushProperty);
        set => SetValue(CheckedBorderBrushProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在选中状态下且鼠标悬停状态下的边框画刷.
    /// </summary>
    public IBrush? CheckedHoverBorderBrush
    {
        get => GetValue(CheckedHoverBorderBrushProperty);
        set => SetValue(CheckedHoverBorderBrushProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在禁用且选中状态下的边框画刷.
    /// </summary>
    public IBrush? CheckedDisabledBorderBrush
    {
        get => GetValue(CheckedDisabledBorderBrushProperty);
        set => SetValue(CheckedDisabledBorderBrushProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在禁用状态下的不透明度
    /// </summary>
    public double DisabledOpacity
    {
        get => GetValue(DisabledOpacityProperty);
        set => SetValue(DisabledOpacityProperty, value);
    }
}
