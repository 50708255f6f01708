/*
 * Defines an abstract toggle button base carrying styled properties for an image icon shown beside
 * its content: the icon's size, margin and stretch, the content margin, and where the icon sits
 * relative to the content. Each CLR property only wraps GetValue/SetValue, so values can come from
 * styles, bindings or local sets. The static constructor links the icon's width, height and margin
 * to layout, so changing any of them triggers a new measure pass.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Controls.Presenters;
using Sytazo.GurnetUi.Converters;

namespace Sytazo.GurnetUi.Controls
{
    /// <summary>
    /// Abstract, so it is used only through subclasses, and adds no behaviour beyond the properties
    /// registered below; checking and unchecking come from ToggleButton.
    /// </summary>
    public abstract class ImageRadioButtonBase : ToggleButton
    {
        public ImageRadioButtonBase()
        {

        }

        /// <summary>
        /// 图像图标的宽度属性
        /// </summary>
        public double ImageWidth
        {
            // The default comes from Layoutable.WidthProperty for this type, which in Avalonia is
            // NaN, meaning no fixed icon width until one is set.
            get { return GetValue(ImageWidthProperty); }
            set { SetValue(ImageWidthProperty, value); }
        }

        /// <summary>
        /// <see cref="ImageWidth"/>
        /// </summary>
        public static readonly StyledProperty<double> ImageWidthProperty =
            AvaloniaProperty.Register<ImageRadioButtonBase, double>(nameof(ImageWidth), Layoutable.WidthProperty.GetDefaultValue(typeof(ImageRadioButtonBase)));

        /// <summary>
        /// 图像图标的高度属性
        /// </summary>
        public double ImageHeight
        {
            // Defaults the same way as ImageWidth, but from Layoutable.HeightProperty.
            get { return GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        /// <summary>
        /// <see cref="ImageHeight"/>
        /// </summary>
        public static readonly StyledProperty<double> ImageHeightProperty =
            AvaloniaProperty.Register<ImageRadioButtonBase, double>(nameof(ImageHeight), Layoutable.HeightProperty.GetDefaultValue(typeof(ImageRadioButtonBase)));

        /// <summary>
        /// 图片图标间距属性
        /// </summary>
        public Thickness ImageMargin
        {
            // Starts from the Margin default that any layoutable control has, not a value of its
            // own.
            get { return GetValue(ImageMarginProperty); }
            set { SetValue(ImageMarginProperty, value); }
        }

        /// <summary>
        /// <see cref="ImageMargin"/>
        /// </summary>
        public static readonly StyledProperty<Thickness> ImageMarginProperty =
            AvaloniaProperty.Register<ImageRadioButtonBase, Thickness>(nameof(ImageMargin), Layoutable.MarginProperty.GetDefaultValue(typeof(ImageRadioButtonBase)));

        /// <summary>
        /// 内容内间距属性
        /// </summary>
        public Thickness ContentMargin
        {
            // Registered without a default, so it starts as an all-zero Thickness; unlike the
            // image margin, it is not listed in AffectsMeasure.
            get { return GetValue(ContentMarginProperty); }
            set { SetValue(ContentMarginProperty, value); }
        }

        /// <summary>
        /// <see cref="ContentMargin"/>
        /// </summary>
        public static readonly StyledProperty<Thickness> ContentMarginProperty
            = AvaloniaProperty.Register<ImageRadioButtonBase, Thickness>(nameof(ContentMargin));

        /// <summary>
        /// 拉伸方式
        /// </summary>
        public Stretch ImageStretch
        {
            // Shares Shape.StretchProperty through AddOwner, so it keeps that property's default
            // and metadata rather than registering a new one.
            get { return GetValue(ImageStretchProperty); }
            set { SetValue(ImageStretchProperty, value); }
        }

        /// <summary>
        /// <see cref="ImageStretch"/>
        /// </summary>
        public static readonly StyledProperty<Stretch> ImageStretchProperty =
            Shape.StretchProperty.AddOwner<ImageRadioButtonBase>();

        /// <summary>
        /// 图像和内容布局位置属性
        /// </summary>
        public ImageButtonLayout Layout
        {
            // Defaults to ImageButtonLayout.Left when no style or local value sets it.
            get { return GetValue(LayoutProperty); }
            set { SetValue(LayoutProperty, value); }
        }

        /// <summary>
        /// <see cref="Layout"/>
        /// </summary>
        public static readonly StyledProperty<ImageButtonLayout> LayoutProperty =
            AvaloniaProperty.Register<ImageRadioButtonBase, ImageButtonLayout>(
                nameof(Layout), defaultValue: ImageButtonLayout.Left);

        static ImageRadioButtonBase()
        {
            // Only these three are registered here, so changing ContentMargin, ImageStretch or
            // Layout does not invalidate measure through this call.
            AffectsMeasure<ImageRadioButtonBase>(ImageWidthProperty, ImageHeightProperty, ImageMarginProperty);
        }
    }
}
