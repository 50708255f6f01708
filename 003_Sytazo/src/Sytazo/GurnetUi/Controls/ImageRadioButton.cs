/*
 * Declares an IImage source for each visual state of a radio button, reusing ImageButton's
 * properties for unchecked states and ImageToggleButton's for checked ones. Like IconRadioButton,
 * it takes layout and sizing from ImageRadioButtonBase, but it carries images instead of geometry
 * and brush pairs. Choosing the image for the current state is left to styles or templates that
 * read these properties.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace Sytazo.GurnetUi.Controls
{
    public partial class ImageRadioButton : ImageRadioButtonBase
    {
        /// <summary>
        /// Registering through AddOwner gives this control the ImageButton property under the same
        /// name and default, instead of a separate property of its own.
        /// </summary>
        public static readonly StyledProperty<IImage?> ImageSourceProperty =
            ImageButton.ImageSourceProperty.AddOwner<ImageRadioButton>();

        public static readonly StyledProperty<IImage?> HoverImageSourceProperty =
            ImageButton.HoverImageSourceProperty.AddOwner<ImageRadioButton>();

        public static readonly StyledProperty<IImage?> PressedImageSourceProperty =
            ImageButton.PressedImageSourceProperty.AddOwner<ImageRadioButton>();

        public static readonly StyledProperty<IImage?> DisabledImageSourceProperty =
            ImageButton.DisabledImageSourceProperty.AddOwner<ImageRadioButton>();

        /// <summary>
        /// As with the icon variant, checked states have normal, hover and disabled sources but no
        /// pressed one.
        /// </summary>
        public static readonly StyledProperty<IImage?> CheckedImageSourceProperty =
            ImageToggleButton.CheckedImageSourceProperty.AddOwner<ImageRadioButton>();

        public static readonly StyledProperty<IImage?> CheckedHoverImageSourceProperty =
            ImageToggleButton.CheckedHoverImageSourceProperty.AddOwner<ImageRadioButton>();

        public static readonly StyledProperty<IImage?> CheckedDisabledImageSourceProperty =
            ImageToggleButton.CheckedDisabledImageSourceProperty.AddOwner<ImageRadioButton>();

        /// <summary>
        /// The wrappers read and write through the styled property system, so assigning null here
        /// stores null as a local value rather than clearing the property.
        /// </summary>
        public IImage? ImageSource
        {
            get => GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public IImage? HoverImageSource
        {
            get => GetValue(HoverImageSourceProperty);
            set => SetValue(HoverImageSourceProperty, value);
        }

        public IImage? PressedImageSource
        {
            get => GetValue(PressedImageSourceProperty);
            set => SetValue(PressedImageSourceProperty, value);
        }

        public IImage? DisabledImageSource
        {
            get => GetValue(DisabledImageSourceProperty);
            set => SetValue(DisabledImageSourceProperty, value);
        }

        public IImage? CheckedImageSource
        {
            get => GetValue(CheckedImageSourceProperty);
            set => SetValue(CheckedImageSourceProperty, value);
        }

        public IImage? CheckedHoverImageSource
        {
            get => GetValue(CheckedHoverImageSourceProperty);
            set => SetValue(CheckedHoverImageSourceProperty, value);
        }

        public IImage? CheckedDisabledImageSource
        {
            get => GetValue(CheckedDisabledImageSourceProperty);
            set => SetValue(CheckedDisabledImageSourceProperty, value);
        }
    }
}
