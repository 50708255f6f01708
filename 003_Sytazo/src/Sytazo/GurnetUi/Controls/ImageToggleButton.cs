/*
 * Holds a toggle button's icon for each visual state: normal, hover, pressed, disabled, checked,
 * checked-hover and checked-disabled. The four unchecked images reuse ImageButton's registrations
 * through AddOwner, so the two classes share one property identity. The three checked images are
 * registered here. All seven only store values, and the static constructor marks them so that any
 * change repaints the control. Layout, stretch, size and margins of the image come from
 * ImageToggleButtonBase.
 */
using Avalonia;
using Avalonia.Media;

namespace Sytazo.GurnetUi.Controls;

/// <summary>
/// The base chain runs through the project's ToggleButton, so this class also gets that type's
/// checked-state brushes next to these images.
/// </summary>
public class ImageToggleButton : ImageToggleButtonBase
{
    /// <summary>
    /// 定义 <see cref="ImageSource"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IImage?> ImageSourceProperty =
        ImageButton.ImageSourceProperty.AddOwner<ImageToggleButton>();

    /// <summary>
    /// 定义 <see cref="HoverImageSource"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IImage?> HoverImageSourceProperty =
        ImageButton.HoverImageSourceProperty.AddOwner<ImageToggleButton>();

    /// <summary>
    /// 定义 <see cref="PressedImageSource"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IImage?> PressedImageSourceProperty =
        ImageButton.PressedImageSourceProperty.AddOwner<ImageToggleButton>();

    /// <summary>
    /// 定义 <see cref="DisabledImageSource"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IImage?> DisabledImageSourceProperty =
        ImageButton.DisabledImageSourceProperty.AddOwner<ImageToggleButton>();

    /// <summary>
    /// 定义 <see cref="CheckedImageSource"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IImage?> CheckedImageSourceProperty =
        AvaloniaProperty.Register<ImageToggleButton, IImage?>(nameof(CheckedImageSource));

    /// <summary>
    /// 定义 <see cref="CheckedHoverImageSource"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IImage?> CheckedHoverImageSourceProperty =
        AvaloniaProperty.Register<ImageToggleButton, IImage?>(nameof(CheckedHoverImageSource));

    /// <summary>
    /// 定义 <see cref="CheckedDisabledImageSource"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IImage?> CheckedDisabledImageSourceProperty =
        AvaloniaProperty.Register<ImageToggleButton, IImage?>(nameof(CheckedDisabledImageSource));

    /// <summary>
    /// A static constructor runs once, before the type is first used, so this registration happens
    /// once. AffectsRender only asks for a repaint and does not force a new measure or arrange.
    /// </summary>
    static ImageToggleButton() =>
        AffectsRender<ImageToggleButton>(ImageSourceProperty, HoverImageSourceProperty, PressedImageSourceProperty, DisabledImageSourceProperty,
            CheckedImageSourceProperty, CheckedHoverImageSourceProperty, CheckedDisabledImageSourceProperty);

    /// <summary>
    /// 获取或设置按钮的图标.
    /// </summary>
    public IImage? ImageSource
    {
        // GetValue returns the effective value, so a style setter or binding can supply the image
        // when no local value is set.
        get => GetValue(ImageSourceProperty);
        // A local value set here takes precedence over style setters on this instance until it is
        // cleared.
        set => SetValue(ImageSourceProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在鼠标悬停状态下的图标.
    /// </summary>
    public IImage? HoverImageSource
    {
        get => GetValue(HoverImageSourceProperty);
        set => SetValue(HoverImageSourceProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在鼠标按下状态下的图标.
    /// </summary>
    public IImage? PressedImageSource
    {
        get => GetValue(PressedImageSourceProperty);
        set => SetValue(PressedImageSourceProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在禁用状态下的图标.
    /// </summary>
    public IImage? DisabledImageSource
    {
        get => GetValue(DisabledImageSourceProperty);
        set => SetValue(DisabledImageSourceProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮选中状态的图标.
    /// </summary>
    public IImage? CheckedImageSource
    {
        // The registration gives no default, so this reads null until a local value, style or
        // binding provides one.
        get => GetValue(CheckedImageSourceProperty);
        set => SetValue(CheckedImageSourceProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在选中状态下且鼠标悬停状态下的图标.
    /// </summary>
    public IImage? CheckedHoverImageSource
    {
        get => GetValue(CheckedHoverImageSourceProperty);
        set => SetValue(CheckedHoverImageSourceProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮在禁用且选中状态下的图标.
    /// </summary>
    public IImage? CheckedDisabledImageSource
    {
        // Like the other checked images, this has no default and stays null unless set.
        get => GetValue(CheckedDisabledImageSourceProperty);
        set => SetValue(CheckedDisabledImageSourceProperty, value);
    }
}
