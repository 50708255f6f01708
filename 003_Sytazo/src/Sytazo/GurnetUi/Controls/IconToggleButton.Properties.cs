/*
 * Declares the styled properties of a toggle button whose icon is a vector geometry, and wraps
 * each one in a CLR property that reads and writes through GetValue and SetValue. Most of these
 * properties reuse existing Avalonia property identities, through AddOwner or the base class
 * fields, so the code-built template can bind to them by the original property.
 */
using Avalonia;
using Avalonia.Automation.Peers;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Sytazo.GurnetUi.Controls;

namespace Sytazo.GurnetUi.Controls
{
    /// <summary>
    /// this button icon size must be setup and can't be auto
    /// </summary>
    public partial class IconToggleButton : ImageToggleButtonBase
    {
        /// <summary>
        /// AddOwner keeps the identity of Layoutable.WidthProperty, so a value set here is the one
        /// layout reads. HeightProperty below works the same way.
        /// </summary>
        public static readonly StyledProperty<double> WidthProperty =
            Layoutable.WidthProperty.AddOwner<IconToggleButton>();

        public static readonly StyledProperty<double> HeightProperty =
            Layoutable.HeightProperty.AddOwner<IconToggleButton>();

        /// <summary>
        /// This is registered as a new nullable property rather than shared, so its default is null
        /// and no alignment is chosen until one is set.
        /// </summary>
        public static readonly StyledProperty<TextAlignment?> TextAlignmentProperty =
            AvaloniaProperty.Register<IconToggleButton, TextAlignment?>(nameof(TextAlignment));

        /// <summary>
        /// This field and ContentMarginProperty hold the base class's own property objects. The
        /// template's bindings to the ImageToggleButtonBase fields therefore see values set through
        /// these wrappers.
        /// </summary>
        public new static readonly StyledProperty<Thickness> ImageMarginProperty =
            ImageToggleButtonBase.ImageMarginProperty;

        public new static readonly StyledProperty<Thickness> ContentMarginProperty =
            ImageToggleButtonBase.ContentMarginProperty;

        /// <summary>
        /// These reuse ToggleButton's properties, so the template's bindings on ToggleButton's
        /// LineHeight, TextTrimming and TextWrapping properties pick up what is set on this button.
        /// </summary>
        public static readonly StyledProperty<double> LineHeightProperty = ToggleButton.LineHeightProperty.AddOwner<IconToggleButton>();
        public static readonly StyledProperty<TextTrimming> TextTrimmingProperty = ToggleButton.TextTrimmingProperty.AddOwner<IconToggleButton>();
        public static readonly StyledProperty<TextWrapping> TextWrappingProperty = ToggleButton.TextWrappingProperty.AddOwner<IconToggleButton>();
        /// <summary>
        /// Fill and Data borrow the Shape and Path properties. The template binds its icon Path to
        /// both, so Data gives the icon's geometry and Fill its brush.
        /// </summary>
        public static readonly StyledProperty<IBrush?> FillProperty = Shape.FillProperty.AddOwner<IconToggleButton>();
        public static readonly StyledProperty<Geometry?> DataProperty = Path.DataProperty.AddOwner<IconToggleButton>();

        public double LineHeight
        {
            get => GetValue(LineHeightProperty);
            set => SetValue(LineHeightProperty, value);
        }

        public TextTrimming TextTrimming
        {
            get => GetValue(TextTrimmingProperty);
            set => SetValue(TextTrimmingProperty, value);
        }

        public TextWrapping TextWrapping
        {
            get => GetValue(TextWrappingProperty);
            set => SetValue(TextWrappingProperty, value);
        }

        public double Width
        {
            get => GetValue(WidthProperty);
            set => SetValue(WidthProperty, value);
        }

        public double Height
        {
            get => GetValue(HeightProperty);
            set => SetValue(HeightProperty, value);
        }

        public TextAlignment? TextAlignment
        {
            get => GetValue(TextAlignmentProperty);
            set => SetValue(TextAlignmentProperty, value);
        }

        public Thickness ImageMargin
        {
            get { return GetValue(ImageMarginProperty); }
            set { SetValue(ImageMarginProperty, value); }
        }

        public Thickness ContentMargin
        {
            get { return GetValue(ContentMarginProperty); }
            set { SetValue(ContentMarginProperty, value); }
        }

        public IBrush? Fill
        {
            get { return GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        public Geometry? Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        public IconToggleButton()
        {
            
        }

        protected override void OnAttachedToVisualTree(VisualTreeAttachmentEventArgs e)
        {
            base.OnAttachedToVisualTree(e);
        }

        /// <summary>
        /// Supplies the custom automation peer that accessibility clients see for this button.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // 创建一个AutomationPeer
            return new CustomToggleButtonAutomationPeer(this);
        }
    }
}
