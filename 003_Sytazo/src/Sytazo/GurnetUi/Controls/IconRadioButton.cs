/*
 * Declares the vector icon geometry and brush for each visual state of a radio button. The
 * unchecked-state properties are taken over from IconButton and the checked-state ones from
 * IconToggleButton, so a style or template can set them by the same names on all three controls.
 * The class only stores these values. Picking which geometry and brush to draw for the current
 * hover, pressed, disabled and checked state is left to whatever template or style reads them.
 * Layout, stretch, image size and margins come from ImageRadioButtonBase, and grouping and
 * checking come from the Avalonia RadioButton beneath it.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace Sytazo.GurnetUi.Controls
{
    public class IconRadioButton : ImageRadioButtonBase
    {
        /// <summary>
        /// AddOwner registers the existing IconButton property for this type, so it keeps that
        /// property's name, default value and metadata instead of defining a new one; the same
        /// holds for every field below.
        /// </summary>
        public static readonly StyledProperty<Geometry?> DataProperty =
            IconButton.DataProperty.AddOwner<IconRadioButton>();

        public static readonly StyledProperty<Geometry?> HoverDataProperty =
            IconButton.HoverDataProperty.AddOwner<IconRadioButton>();

        public static readonly StyledProperty<Geometry?> PressedDataProperty =
            IconButton.PressedDataProperty.AddOwner<IconRadioButton>();

        public static readonly StyledProperty<Geometry?> DisabledDataProperty =
            IconButton.DisabledDataProperty.AddOwner<IconRadioButton>();

        /// <summary>
        /// The checked set has three variants (normal, hover and disabled) with no pressed variant,
        /// unlike the four unchecked ones above.
        /// </summary>
        public static readonly StyledProperty<Geometry?> CheckedDataProperty =
            IconToggleButton.CheckedDataProperty.AddOwner<IconRadioButton>();

        public static readonly StyledProperty<Geometry?> CheckedHoverDataProperty =
            IconToggleButton.CheckedHoverDataProperty.AddOwner<IconRadioButton>();

        public static readonly StyledProperty<Geometry?> CheckedDisabledDataProperty =
            IconToggleButton.CheckedDisabledDataProperty.AddOwner<IconRadioButton>();

        /// <summary>
        /// Fills are IBrush values registered alongside the geometries, one brush for each geometry
        /// state and in the same order.
        /// </summary>
        public static readonly StyledProperty<IBrush?> FillProperty =
            IconButton.FillProperty.AddOwner<IconRadioButton>();

        public static readonly StyledProperty<IBrush?> HoverFillProperty =
            IconButton.HoverFillProperty.AddOwner<IconRadioButton>();

        public static readonly StyledProperty<IBrush?> PressedFillProperty =
            IconButton.PressedFillProperty.AddOwner<IconRadioButton>();

        public static readonly StyledProperty<IBrush?> DisabledFillProperty =
            IconButton.DisabledFillProperty.AddOwner<IconRadioButton>();

        public static readonly StyledProperty<IBrush?> CheckedFillProperty =
            IconToggleButton.CheckedFillProperty.AddOwner<IconRadioButton>();

        public static readonly StyledProperty<IBrush?> CheckedHoverFillProperty =
            IconToggleButton.CheckedHoverFillProperty.AddOwner<IconRadioButton>();

        public static readonly StyledProperty<IBrush?> CheckedDisabledFillProperty =
            IconToggleButton.CheckedDisabledFillProperty.AddOwner<IconRadioButton>();

        /// <summary>
        /// Each wrapper goes through GetValue and SetValue, so a value assigned here is a local
        /// value that takes precedence over style setters, while unassigned properties still follow
        /// styles and bindings.
        /// </summary>
        public Geometry? Data
        {
            get => GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }

        public Geometry? HoverData
        {
            get => GetValue(HoverDataProperty);
            set => SetValue(HoverDataProperty, value);
        }

        public Geometry? PressedData
        {
            get => GetValue(PressedDataProperty);
            set => SetValue(PressedDataProperty, value);
        }

        public Geometry? DisabledData
        {
            get => GetValue(DisabledDataProperty);
            set => SetValue(DisabledDataProperty, value);
        }

        public Geometry? CheckedData
        {
            get => GetValue(CheckedDataProperty);
            set => SetValue(CheckedDataProperty, value);
        }

        public Geometry? CheckedHoverData
        {
            get => GetValue(CheckedHoverDataProperty);
            set => SetValue(CheckedHoverDataProperty, value);
        }

        public Geometry? CheckedDisabledData
        {
            get => GetValue(CheckedDisabledDataProperty);
            set => SetValue(CheckedDisabledDataProperty, value);
        }

        public IBrush? Fill
        {
            get => GetValue(FillProperty);
            set => SetValue(FillProperty, value);
        }

        public IBrush? HoverFill
        {
            get => GetValue(HoverFillProperty);
            set => SetValue(HoverFillProperty, value);
        }

        public IBrush? PressedFill
        {
            get => GetValue(PressedFillProperty);
            set => SetValue(PressedFillProperty, value);
        }

        public IBrush? DisabledFill
        {
            get => GetValue(DisabledFillProperty);
            set => SetValue(DisabledFillProperty, value);
        }

        public IBrush? CheckedFill
        {
            get => GetValue(CheckedFillProperty);
            set => SetValue(CheckedFillProperty, value);
        }

        public IBrush? CheckedHoverFill
        {
            get => GetValue(CheckedHoverFillProperty);
            set => SetValue(CheckedHoverFillProperty, value);
        }

        public IBrush? CheckedDisabledFill
        {
            get => GetValue(CheckedDisabledFillProperty);
            set => SetValue(CheckedDisabledFillProperty, value);
        }
    }
}
