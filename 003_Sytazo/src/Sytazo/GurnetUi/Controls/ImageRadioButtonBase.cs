/*
 * Abstract base that adds the arrangement and sizing properties of ImageButtonBase on top of
 * Avalonia's RadioButton for IconRadioButton and ImageRadioButton. Mutual exclusion within a group
 * and the checked state come from RadioButton, while the state-specific images or icons live in
 * the subclasses.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;


namespace Sytazo.GurnetUi.Controls
{
    public abstract partial class ImageRadioButtonBase : RadioButton
    {
        /// <summary>
        /// Each property is taken over from ImageButtonBase with AddOwner, so the radio buttons get
        /// the same defaults and metadata as the plain image buttons and one layout style can serve
        /// both.
        /// </summary>
        public static readonly StyledProperty<ImageButtonLayout> LayoutProperty =
            ImageButtonBase.LayoutProperty.AddOwner<ImageRadioButtonBase>();

        public static readonly StyledProperty<Stretch> ImageStretchProperty =
            ImageButtonBase.ImageStretchProperty.AddOwner<ImageRadioButtonBase>();

        /// <summary>
        /// Width and height are plain doubles with no coercion or validation added in this class.
        /// </summary>
        public static readonly StyledProperty<double> ImageWidthProperty =
            ImageButtonBase.ImageWidthProperty.AddOwner<ImageRadioButtonBase>();

        public static readonly StyledProperty<double> ImageHeightProperty =
            ImageButtonBase.ImageHeightProperty.AddOwner<ImageRadioButtonBase>();

        public static readonly StyledProperty<Thickness> ImageMarginProperty =
            ImageButtonBase.ImageMarginProperty.AddOwner<ImageRadioButtonBase>();

        public static readonly StyledProperty<Thickness> ContentMarginProperty =
            ImageButtonBase.ContentMarginProperty.AddOwner<ImageRadioButtonBase>();

        public ImageButtonLayout Layout
        {
            get => GetValue(LayoutProperty);
            set => SetValue(LayoutProperty, value);
        }

        public Stretch ImageStretch
        {
            get => GetValue(ImageStretchProperty);
            set => SetValue(ImageStretchProperty, value);
        }

        public double ImageWidth
        {
            get => GetValue(ImageWidthProperty);
            set => SetValue(ImageWidthProperty, value);
        }

        public double ImageHeight
        {
            get => GetValue(ImageHeightProperty);
            set => SetValue(ImageHeightProperty, value);
        }

        public Thickness ImageMargin
        {
            get => GetValue(ImageMarginProperty);
            set => SetValue(ImageMarginProperty, value);
        }

        public Thickness ContentMargin
        {
            get => GetValue(ContentMarginProperty);
            set => SetValue(ContentMarginProperty, value);
        }
    }
}
