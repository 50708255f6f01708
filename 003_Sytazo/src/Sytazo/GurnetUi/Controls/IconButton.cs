using Avalonia;
using Avalonia.Media;

namespace Sytazo.GurnetUi.Controls;

/// <summary>
/// The icon geometries and the state brushes of the icon; IconToggleButton, IconRadioButton and CheckBox take them over
/// through AddOwner. A state left null falls back to the plain <see cref="Data"/> and <see cref="Fill"/>.
/// </summary>
public partial class IconButton
{
    /// <summary>
    /// 定义 <see cref="Data"/> 属性.
    /// </summary>
    public static readonly StyledProperty<Geometry?> DataProperty =
        AvaloniaProperty.Register<IconButton, Geometry?>(nameof(Data));

    /// <summary>
    /// 定义 <see cref="HoverData"/> 属性.
    /// </summary>
    public static readonly StyledProperty<Geometry?> HoverDataProperty =
        AvaloniaProperty.Register<IconButton, Geometry?>(nameof(HoverData));

    /// <summary>
    /// 定义 <see cref="PressedData"/> 属性.
    /// </summary>
    public static readonly StyledProperty<Geometry?> PressedDataProperty =
        AvaloniaProperty.Register<IconButton, Geometry?>(nameof(PressedData));

    /// <summary>
    /// 定义 <see cref="DisabledData"/> 属性.
    /// </summary>
    public static readonly StyledProperty<Geometry?> DisabledDataProperty =
        AvaloniaProperty.Register<IconButton, Geometry?>(nameof(DisabledData));

    /// <summary>
    /// 定义 <see cref="HoverFill"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> HoverFillProperty =
        AvaloniaProperty.Register<IconButton, IBrush?>(nameof(HoverFill));

    /// <summary>
    /// 定义 <see cref="PressedFill"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> PressedFillProperty =
        AvaloniaProperty.Register<IconButton, IBrush?>(nameof(PressedFill));

    /// <summary>
    /// 定义 <see cref="DisabledFill"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IBrush?> DisabledFillProperty =
        AvaloniaProperty.Register<IconButton, IBrush?>(nameof(DisabledFill));

    /// <summary>
    /// 获取或设置按钮图标的几何图形.
    /// </summary>
    public Geometry? Data
    {
        get => GetValue(DataProperty);
        set => SetValue(DataProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在鼠标悬停状态下的图标几何图形.
    /// </summary>
    public Geometry? HoverData
    {
        get => GetValue(HoverDataProperty);
        set => SetValue(HoverDataProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在鼠标按下状态下的图标几何图形.
    /// </summary>
    public Geometry? PressedData
    {
        get => GetValue(PressedDataProperty);
        set => SetValue(PressedDataProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在禁用状态下的图标几何图形.
    /// </summary>
    public Geometry? DisabledData
    {
        get => GetValue(DisabledDataProperty);
        set => SetValue(DisabledDataProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在鼠标悬停状态下的图标画刷.
    /// </summary>
    public IBrush? HoverFill
    {
        get => GetValue(HoverFillProperty);
        set => SetValue(HoverFillProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在鼠标按下状态下的图标画刷.
    /// </summary>
    public IBrush? PressedFill
    {
        get => GetValue(PressedFillProperty);
        set => SetValue(PressedFillProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在禁用状态下的图标画刷.
    /// </summary>
    public IBrush? DisabledFill
    {
        get => GetValue(DisabledFillProperty);
        set => SetValue(DisabledFillProperty, value);
    }
}
