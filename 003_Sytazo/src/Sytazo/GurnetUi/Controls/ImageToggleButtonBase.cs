using Avalonia;
using Avalonia.Media;

namespace Sytazo.GurnetUi.Controls;

/// <summary>
/// Abstract holder for the icon layout settings shared by image toggle buttons. Each property is
/// ImageButtonBase's own through AddOwner, so defaults and style setters written for image buttons
/// apply here unchanged.
/// </summary>
public abstract class ImageToggleButtonBase : ToggleButton
{
    /// <summary>
    /// 定义 <see cref="Layout"/> 属性.
    /// </summary>
    public static readonly StyledProperty<ImageButtonLayout> LayoutProperty =
        ImageButtonBase.LayoutProperty.AddOwner<ImageToggleButtonBase>();

    /// <summary>
    /// 定义 <see cref="ImageStretch"/> 属性.
    /// </summary>
    public static readonly StyledProperty<Stretch> ImageStretchProperty =
        ImageButtonBase.ImageStretchProperty.AddOwner<ImageToggleButtonBase>();

    /// <summary>
    /// 定义 <see cref="ImageWidth"/> 属性.
    /// </summary>
    public static readonly StyledProperty<double> ImageWidthProperty =
        ImageButtonBase.ImageWidthProperty.AddOwner<ImageToggleButtonBase>();

    /// <summary>
    /// 定义 <see cref="ImageHeight"/> 属性.
    /// </summary>
    public static readonly StyledProperty<double> ImageHeightProperty =
        ImageButtonBase.ImageHeightProperty.AddOwner<ImageToggleButtonBase>();

    /// <summary>
    /// 定义 <see cref="ImageMargin"/> 属性.
    /// </summary>
    public static readonly StyledProperty<Thickness> ImageMarginProperty =
        ImageButtonBase.ImageMarginProperty.AddOwner<ImageToggleButtonBase>();

    /// <summary>
    /// 定义 <see cref="ContentMargin"/> 属性.
    /// </summary>
    public static readonly StyledProperty<Thickness> ContentMarginProperty =
        ImageButtonBase.ContentMarginProperty.AddOwner<ImageToggleButtonBase>();

    /// <summary>
    /// Protected because the type is abstract. Derived classes call it, and it adds nothing beyond
    /// the base constructor.
    /// </summary>
    protected ImageToggleButtonBase()
    {
    }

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
        // ImageWidth and ImageHeight are stored as given, with no range check here. As with every
        // property in this class, a local value outranks style setters until ClearValue is called.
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
}
