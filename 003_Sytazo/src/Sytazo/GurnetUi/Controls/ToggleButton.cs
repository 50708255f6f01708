using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace Sytazo.GurnetUi.Controls;

/// <summary>
/// 表示可切换状态的按钮控件。
/// </summary>
public class ToggleButton : Avalonia.Controls.Primitives.ToggleButton
{
    /// <summary>
    /// 定义 <see cref="TextAlignment"/> 属性.
    /// </summary>
    public static readonly StyledProperty<TextAlignment> TextAlignmentProperty =
        TextBlock.TextAlignmentProperty.AddOwner<ToggleButton>();

    /// <summary>
    /// 定义 <see cref="TextWrapping"/> 属性.
    /// </summary>
    public static readonly StyledProperty<TextWrapping> TextWrappingProperty =
        TextBlock.TextWrappingProperty.AddOwner<ToggleButton>();

    /// <summary>
    /// 定义 <see cref="TextTrimming"/> 属性.
    /// </summary>
    public static readonly StyledProperty<TextTrimming> TextTrimmingProperty =
        TextBlock.TextTrimmingProperty.AddOwner<ToggleButton>();

    /// <summary>
    /// 定义 <see cref="LineHeight"/> 属性.
    /// </summary>
    public static readonly StyledProperty<double> LineHeightProperty =
        TextBlock.LineHeightProperty.AddOwner<ToggleButton>();

    /// <summary>
    /// 定义 <see cref="HoverForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> HoverForegroundProperty =
        Button.HoverForegroundProperty.AddOwner<ToggleButton>();

    /// <summary>
    /// 定义 <see cref="PressedForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> PressedForegroundProperty =
        Button.PressedForegroundProperty.AddOwner<ToggleButton>();

    /// <summary>
    /// 定义 <see cref="DisabledForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> DisabledForegroundProperty =
        Button.DisabledForegroundProperty.AddOwner<ToggleButton>();

    /// <summary>
    /// 定义 <see cref="CheckedForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedForegroundProperty =
        AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(CheckedForeground));

    /// <summary>
    /// 定义 <see cref="CheckedHoverForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedHoverForegroundProperty =
        AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(CheckedHoverForeground));

    /// <summary>
    /// 定义 <see cref="CheckedDisabledForeground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedDisabledForegroundProperty =
        AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(CheckedDisabledForeground));

    /// <summary>
    /// 定义 <see cref="HoverBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> HoverBackgroundProperty =
        Button.HoverBackgroundProperty.AddOwner<ToggleButton>();

    /// <summary>
    /// 定义 <see cref="PressedBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> PressedBackgroundProperty =
        Button.PressedBackgroundProperty.AddOwner<ToggleButton>();

    /// <summary>
    /// 定义 <see cref="DisabledBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> DisabledBackgroundProperty =
        Button.DisabledBackgroundProperty.AddOwner<ToggleButton>();

    /// <summary>
    /// 定义 <see cref="CheckedBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedBackgroundProperty =
        AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(CheckedBackground));

    /// <summary>
    /// 定义 <see cref="CheckedHoverBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedHoverBackgroundProperty =
        AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(CheckedHoverBackground));

    /// <summary>
    /// 定义 <see cref="CheckedDisabledBackground"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedDisabledBackgroundProperty =
        AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(CheckedDisabledBackground));

    /// <summary>
    /// 定义 <see cref="HoverBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> HoverBorderBrushProperty =
        Button.HoverBorderBrushProperty.AddOwner<ToggleButton>();

    /// <summary>
    /// 定义 <see cref="PressedBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> PressedBorderBrushProperty =
        Button.PressedBorderBrushProperty.AddOwner<ToggleButton>();

    /// <summary>
    /// 定义 <see cref="DisabledBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> DisabledBorderBrushProperty =
        Button.DisabledBorderBrushProperty.AddOwner<ToggleButton>();

    /// <summary>
    /// 定义 <see cref="CheckedBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedBorderBrushProperty =
        AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(CheckedBorderBrush));

    /// <summary>
    /// 定义 <see cref="CheckedHoverBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedHoverBorderBrushProperty =
        AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(CheckedHoverBorderBrush));

    /// <summary>
    /// 定义 <see cref="CheckedDisabledBorderBrush"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedDisabledBorderBrushProperty =
        AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(CheckedDisabledBorderBrush));

    /// <summary>
    /// 定义 <see cref="DisabledOpacity"/> 属性.
    /// </summary>
    public static readonly StyledProperty<double> DisabledOpacityProperty =
        Button.DisabledOpacityProperty.AddOwner<ToggleButton>();

    /// <summary>
    /// Runs once, before the first instance or static member use. The field initializers above have
    /// already run, so every property passed in is set. After that, any change to these nine
    /// Checked* brushes on an instance invalidates its visual and causes a redraw. Only properties
    /// registered in this class are listed; the ones obtained through AddOwner are not.
    /// </summary>
    static ToggleButton() =>
        AffectsRender<ToggleButton>
        (
            CheckedForegroundProperty, CheckedHoverForegroundProperty, CheckedDisabledForegroundProperty, CheckedBackgroundProperty,
            CheckedHoverBackgroundProperty, CheckedDisabledBackgroundProperty, CheckedBorderBrushProperty, CheckedHoverBorderBrushProperty,
            CheckedDisabledBorderBrushProperty
        );

    /// <summary>
    /// 获取或设置文本对齐的方式
    /// </summary>
    public TextAlignment TextAlignment
    {
        // TextAlignmentProperty is TextBlock's own property object, so this getter reads the same
        // key that a TextBlock style or a TemplateBinding in the template would use. Its default
        // comes from TextBlock's registration.
        get => GetValue(TextAlignmentProperty);
        // Writes a local value, which outranks style and theme setters until ClearValue is called.
        // XAML, styles and bindings call SetValue directly, so logic added to this or the other
        // setters would be skipped.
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
        // HoverForeground, PressedForeground and DisabledForeground are Button's properties
        // through AddOwner. One style written against Button covers this control too, and a change
        // to their registration there changes them here.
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
    /// 获取或设置按钮选中状态的字体颜色画刷.
    /// </summary>
    public IBrush? CheckedForeground
    {
        // Registered on this class, unlike the plain state brushes, so it has its own identity and
        // a null default. Null is returned as is; this class does no fallback to Foreground.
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
        // When the button is both disabled and checked, this and DisabledForeground can both be
        // set. Nothing here decides which is drawn, so that choice rests with the style or
        // template.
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
    /// 获取或设置按钮选中状态的背景画刷.
    /// </summary>
    public IBrush? CheckedBackground
    {
        // Same pattern as the foreground group. CheckedBackground, CheckedHoverBackground and
        // CheckedDisabledBackground are local registrations listed in AffectsRender.
        // HoverBackground, PressedBackground and DisabledBackground are shared with Button.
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
    /// 获取或设置按钮选中状态的边框画刷
    /// </summary>
    public IBrush? CheckedBorderBrush
    {
        // The border brushes follow the same split. The three Checked* ones are registered here
        // and redraw on change, while the Hover, Pressed and Disabled ones come from Button.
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
        // Shared with Button through AddOwner. The value is stored as given, and this class
        // applies no range check to it.
        get => GetValue(DisabledOpacityProperty);
        set => SetValue(DisabledOpacityProperty, value);
    }
}
