using Avalonia;
using Avalonia.Media;

namespace Sytazo.GurnetUi.Controls;

/// <summary>
/// Image and layout settings of the image buttons. ImageToggleButtonBase, ImageRadioButtonBase and their subclasses
/// take these properties over through AddOwner, so one style setter reaches every image button family.
/// </summary>
public abstract class ImageButtonBase : Button
{
    /// <summary>
    /// 定义 <see cref="Layout"/> 属性.
    /// </summary>
    public static readonly StyledProperty<ImageButtonLayout> LayoutProperty =
        AvaloniaProperty.Register<ImageButtonBase, ImageButtonLayout>(nameof(Layout));

    /// <summary>
    /// 定义 <see cref="ImageStretch"/> 属性.
    /// </summary>
    public static readonly StyledProperty<Stretch> ImageStretchProperty =
        AvaloniaProperty.Register<ImageButtonBase, Stretch>(nameof(ImageStretch));

    /// <summary>
    /// 定义 <see cref="ImageWidth"/> 属性. NaN lets the image take its own size.
    /// </summary>
    public static readonly StyledProperty<double> ImageWidthProperty =
        AvaloniaProperty.Register<ImageButtonBase, double>(nameof(ImageWidth), double.NaN);

    /// <summary>
    /// 定义 <see cref="ImageHeight"/> 属性.
    /// </summary>
    public static readonly StyledProperty<double> ImageHeightProperty =
        AvaloniaProperty.Register<ImageButtonBase, double>(nameof(ImageHeight), double.NaN);

    /// <summary>
    /// 定义 <see cref="ImageMargin"/> 属性.
    /// </summary>
    public static readonly StyledProperty<Thickness> ImageMarginProperty =
        AvaloniaProperty.Register<ImageButtonBase, Thickness>(nameof(ImageMargin));

    /// <summary>
    /// 定义 <see cref="ContentMargin"/> 属性.
    /// </summary>
    public static readonly StyledProperty<Thickness> ContentMarginProperty =
        AvaloniaProperty.Register<ImageButtonBase, Thickness>(nameof(ContentMargin));

    /// <summary>
    /// 定义 <see cref="ImageSource"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IImage?> ImageSourceProperty =
        AvaloniaProperty.Register<ImageButtonBase, IImage?>(nameof(ImageSource));

    /// <summary>
    /// 定义 <see cref="HoverImageSource"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IImage?> HoverImageSourceProperty =
        AvaloniaProperty.Register<ImageButtonBase, IImage?>(nameof(HoverImageSource));

    /// <summary>
    /// 定义 <see cref="PressedImageSource"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IImage?> PressedImageSourceProperty =
        AvaloniaProperty.Register<ImageButtonBase, IImage?>(nameof(PressedImageSource));

    /// <summary>
    /// 定义 <see cref="DisabledImageSource"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IImage?> DisabledImageSourceProperty =
        AvaloniaProperty.Register<ImageButtonBase, IImage?>(nameof(DisabledImageSource));

    /// <summary>
    /// 获取或设置按钮内容与按钮图标的相对布局
    /// </summary>
    public ImageButtonLayout Layout
    {
        get => GetValue(LayoutProperty);
        set => SetValue(LayoutProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮上按钮图标的拉伸方式
    /// </summary>
    public Stretch ImageStretch
    {
        get => GetValue(ImageStretchProperty);
        set => SetValue(ImageStretchProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮上图标的宽度
    /// </summary>
    public double ImageWidth
    {
        get => GetValue(ImageWidthProperty);
        set => SetValue(ImageWidthProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮上图标的高度
    /// </summary>
    public double ImageHeight
    {
        get => GetValue(ImageHeightProperty);
        set => SetValue(ImageHeightProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮上图标的外边距
    /// </summary>
    public Thickness ImageMargin
    {
        get => GetValue(ImageMarginProperty);
        set => SetValue(ImageMarginProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮内容的外边距
    /// </summary>
    public Thickness ContentMargin
    {
        get => GetValue(ContentMarginProperty);
        set => SetValue(ContentMarginProperty, value);
    }

    /// <summary>
    /// 获取或设置按钮的图标.
    /// </summary>
    public IImage? ImageSource
    {
        get => GetValue(ImageSourceProperty);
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
}
