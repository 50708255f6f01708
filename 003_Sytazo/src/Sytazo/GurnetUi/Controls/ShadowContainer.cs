using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Sytazo.GurnetUi.Metadata;

namespace Sytazo.GurnetUi.Controls;

/// <summary>
/// 投影容器: draws a shadow image around its content. The classes pick the shadow: Bottom, Middle or Top for its size,
/// R4, R8 or R12 for the corner radius; each sets the Padding that makes room for the shadow, the MagicMargin that
/// stretches the image from the content out over that room, and the ShadowImage.
/// </summary>
[StyledClasses("Bottom", "Middle", "Top", "R4", "R8", "R12")]
public class ShadowContainer : ContentControl
{
    /// <summary>
    /// 定义 <see cref="MagicMargin"/> 属性.
    /// </summary>
    public static readonly StyledProperty<Thickness> MagicMarginProperty =
        AvaloniaProperty.Register<ShadowContainer, Thickness>(nameof(MagicMargin));

    /// <summary>
    /// 定义 <see cref="ShadowImage"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IImage?> ShadowImageProperty =
        AvaloniaProperty.Register<ShadowContainer, IImage?>(nameof(ShadowImage));

    /// <summary>
    /// 获取或设置投影图片相对内容的外边距; 负值让图片伸出内容之外
    /// </summary>
    public Thickness MagicMargin
    {
        get => GetValue(MagicMarginProperty);
        set => SetValue(MagicMarginProperty, value);
    }

    /// <summary>
    /// 获取或设置投影图片
    /// </summary>
    public IImage? ShadowImage
    {
        get => GetValue(ShadowImageProperty);
        set => SetValue(ShadowImageProperty, value);
    }
}
