using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace Sytazo.GurnetUi.Controls;

/// <summary>
/// 表示按钮控件，带有悬停、按下和禁用状态的画刷。
/// </summary>
public class Button : Avalonia.Controls.Button
{
    /// <summary>
    /// 定义 <see cref="TextAlignment"/> 属性.
    /// </summary>
    public static readonly StyledProperty<TextAlignment> TextAlignmentProperty =
        TextBlock.TextAlignmentProperty.AddOwner<Button>();

    /// <summary>
    /// 定义 <see cref="TextWrapping"/> 属性.
    /// </summary>
    public static readonly StyledProperty<TextWrapping> TextWrappingProperty =
        TextBlock.TextWrappingProperty.AddOwner<Button>();

    /// <summary>
    /// 定义 <see cref="TextTrimming"/> 属性.
    /// </summary>
    public static readonly StyledProperty<TextTrimming> TextTrimmingProperty =
        TextBlock.TextTrimmingProperty.AddOwner<Button>();

    /// <summary>
    /// 定义 <see cref="LineHeight"/> 属性.
    /// </summary>
    public static readonly StyledProperty<double> LineHeightProperty =
        TextBlock.LineHeightProperty.AddOwner<Button>();

    /// <summary>
    /// 定义 <see cref="HoverForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> HoverForegroundProperty =
        AvaloniaProperty.Register<Button, IBrush?>(nameof(HoverForeground));

    /// <summary>
    /// 定义 <see cref="PressedForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> PressedForegroundProperty =
        AvaloniaProperty.Register<Button, IBrush?>(nameof(PressedForeground));

    /// <summary>
    /// 定义 <see cref="DisabledForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> DisabledForegroundProperty =
        AvaloniaProperty.Register<Button, IBrush?>(nameof(DisabledForeground));

    /// <summary>
    /// 定义 <see cref="HoverBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> HoverBackgroundProperty =
        AvaloniaProperty.Register<Button, IBrush?>(nameof(HoverBackground));

    /// <summary>
    /// 定义 <see cref="PressedBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> PressedBackgroundProperty =
        AvaloniaProperty.Register<Button, IBrush?>(nameof(PressedBackground));

    /// <summary>
    /// 定义 <see cref="DisabledBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> DisabledBackgroundProperty =
        AvaloniaProperty.Register<Button, IBrush?>(nameof(DisabledBackground));

    /// <summary>
    /// 定义 <see cref="HoverBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> HoverBorderBrushProperty =
        AvaloniaProperty.Register<Button, IBrush?>(nameof(HoverBorderBrush));

    /// <summary>
    /// 定义 <see cref="PressedBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> PressedBorderBrushProperty =
        AvaloniaProperty.Register<Button, IBrush?>(nameof(PressedBorderBrush));

    /// <summary>
    /// 定义 <see cref="DisabledBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> DisabledBorderBrushProperty =
        AvaloniaProperty.Register<Button, IBrush?>(nameof(DisabledBorderBrush));

    /// <summary>
    /// 定义 <see cref="DisabledOpacity"/> 属性. The disabled styles set it as the template root's opacity, so the
    /// default 1 leaves the dimming to the disabled brushes.
    /// </summary>
    public static readonly StyledProperty<double> DisabledOpacityProperty =
        AvaloniaProperty.Register<Button, double>(nameof(DisabledOpacity), 1d);

    /// <summary>
    /// 获取或设置文本对齐的方式
    /// </summary>
    public TextAlignment TextAlignment
    {
        get => GetValue(TextAlignmentProperty);
        set => SetValue(TextAlignmentProperty, value);
    }

    /// <summary>
    /// 获取或设置文本换行方式
    /// </summary>
    public TextWrapping TextWrapping
    {
        get => GetValue(TextWrappingProperty);
        set => SetValue(TextWrappingProperty, value);
    }

    /// <summary>
    /// 获取或设置文本溢出时如何修剪
    /// </summary>
    public TextTrimming TextTrimming
    {
        get => GetValue(TextTrimmingProperty);
        set => SetValue(TextTrimmingProperty, value);
    }

    /// <summary>
    /// 获取或设置文本布局时的行高
    /// </summary>
    public double LineHeight
    {
        get => GetValue(LineHeightProperty);
        set => SetValue(LineHeightProperty, value);
    }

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
    /// 获取或设置按钮在鼠标悬停状态下的边框画刷
    /// </summary>
    public IBrush? HoverBorderBrush
    {
        get => GetValue(HoverBorderBrushProperty);
        set => SetValue(HoverBorderBrushProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在鼠标按下状态下的边框画刷
    /// </summary>
    public IBrush? PressedBorderBrush
    {
        get => GetValue(PressedBorderBrushProperty);
        set => SetValue(PressedBorderBrushProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在禁用状态下的边框画刷
    /// </summary>
    public IBrush? DisabledBorderBrush
    {
        get => GetValue(DisabledBorderBrushProperty);
        set => SetValue(DisabledBorderBrushProperty, value);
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
