using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Media;

namespace Sytazo.GurnetUi.Controls;

/// <summary>
/// 旋转加载: shows <see cref="Source"/> turning round while the control is visible.
/// </summary>
public class ImageRotateLoading : TemplatedControl
{
    /// <summary>
    /// 定义 <see cref="Source"/> 属性.
    /// </summary>
    public static readonly StyledProperty<IImage?> SourceProperty =
        AvaloniaProperty.Register<ImageRotateLoading, IImage?>(nameof(Source));

    /// <summary>
    /// 获取或设置旋转的图片
    /// </summary>
    public IImage? Source
    {
        get => GetValue(SourceProperty);
        set => SetValue(SourceProperty, value);
    }
}
