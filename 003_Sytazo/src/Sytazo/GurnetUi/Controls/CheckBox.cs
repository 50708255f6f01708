/*
 * Extends the stock Avalonia check box with styled properties for text layout, per-state brushes,
 * the box glyph and icon fill. Each property is a static StyledProperty field plus a CLR wrapper
 * that only calls GetValue or SetValue. Some fields reuse definitions from TextBlock, Button,
 * IconButton and IconToggleButton through AddOwner, and the rest are registered fresh on this
 * class. The class stores the values but never reads them itself, so they take effect only where a
 * style or control template binds to them. The static constructor marks the nine Checked brushes
 * so that changing them requests a redraw.
 */
using Avalonia;
using Avalonia.Media;
using Avalonia.Controls;

namespace Sytazo.GurnetUi.Controls;

/// <summary>
/// Because this class is also named CheckBox, the base type is written with its full namespace, and
/// every bare CheckBox inside the class means this derived type.
/// </summary>
public class CheckBox : Avalonia.Controls.CheckBox
{
    // Text
    public static readonly StyledProperty<TextAlignment> TextAlignmentProperty = TextBlock.TextAlignmentProperty.AddOwner<CheckBox>();
    /// <summary>
    /// AddOwner shares the single property object that TextBlock defines. A setter or binding keyed
    /// on TextBlock's property therefore reaches this control too, and the default and metadata
    /// come from TextBlock's registration.
    /// </summary>
    public static readonly StyledProperty<TextWrapping> TextWrappingProperty = TextBlock.TextWrappingProperty.AddOwner<CheckBox>();
    public static readonly StyledProperty<TextTrimming> TextTrimmingProperty = TextBlock.TextTrimmingProperty.AddOwner<CheckBox>();
    /// <summary>
    /// LineHeight is also borrowed from TextBlock, so its default value is whatever TextBlock
    /// registered and is not set here.
    /// </summary>
    public static readonly StyledProperty<double> LineHeightProperty = TextBlock.LineHeightProperty.AddOwner<CheckBox>();

    // Foreground
    public static readonly StyledProperty<IBrush?> HoverForegroundProperty = Button.HoverForegroundProperty.AddOwner<CheckBox>();
    /// <summary>
    /// Inside this namespace, Button resolves to this namespace's Button ahead of
    /// Avalonia.Controls.Button, because enclosing-namespace types win over using directives. The
    /// hover, pressed and disabled brushes are the same property objects as that Button's. There is
    /// no pressed variant for the checked or indeterminate states.
    /// </summary>
    public static readonly StyledProperty<IBrush?> PressedForegroundProperty = Button.PressedForegroundProperty.AddOwner<CheckBox>();
    public static readonly StyledProperty<IBrush?> DisabledForegroundProperty = Button.DisabledForegroundProperty.AddOwner<CheckBox>();
    /// <summary>
    /// Register uses nameof of the wrapper, so the property's registered name always matches the
    /// CLR property name that XAML and bindings look up. Renaming the wrapper renames the property
    /// with it.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedForegroundProperty = AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(CheckedForeground));
    public static readonly StyledProperty<IBrush?> CheckedHoverForegroundProperty = AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(CheckedHoverForeground));
    /// <summary>
    /// With no default given, this brush starts as null, as does every brush registered in this
    /// file.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedDisabledForegroundProperty = AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(CheckedDisabledForeground));
    /// <summary>
    /// Indeterminate brushes cover the third state, when the base control's IsChecked is null. They
    /// are kept separate from the Checked set so a template can colour the two states differently.
    /// </summary>
    public static readonly StyledProperty<IBrush?> IndeterminateForegroundProperty = AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(IndeterminateForeground));
    public static readonly StyledProperty<IBrush?> IndeterminateHoverForegroundProperty = AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(IndeterminateHoverForeground));
    /// <summary>
    /// Only three variants exist per state here (normal, hover and disabled), which matches the
    /// layout of the Background and BorderBrush groups below.
    /// </summary>
    public static readonly StyledProperty<IBrush?> IndeterminateDisabledForegroundProperty = AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(IndeterminateDisabledForeground));

    // Background
    public static readonly StyledProperty<IBrush?> HoverBackgroundProperty = Button.HoverBackgroundProperty.AddOwner<CheckBox>();
    /// <summary>
    /// This is the same shared Button property as for foreground, so one theme entry keyed on it
    /// styles both controls.
    /// </summary>
    public static readonly StyledProperty<IBrush?> PressedBackgroundProperty = Button.PressedBackgroundProperty.AddOwner<CheckBox>();
    public static readonly StyledProperty<IBrush?> DisabledBackgroundProperty = Button.DisabledBackgroundProperty.AddOwner<CheckBox>();
    /// <summary>
    /// The checked background set is registered on this class alone, because the borrowed Button
    /// supplies no checked variants.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedBackgroundProperty = AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(CheckedBackground));
    public static readonly StyledProperty<IBrush?> CheckedHoverBackgroundProperty = AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(CheckedHoverBackground));
    public static readonly StyledProperty<IBrush?> CheckedDisabledBackgroundProperty = AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(CheckedDisabledBackground));
    /// <summary>
    /// The indeterminate background is registered here. Unlike the Checked brushes, it is not
    /// passed to AffectsRender in the static constructor.
    /// </summary>
    public static readonly StyledProperty<IBrush?> IndeterminateBackgroundProperty = AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(IndeterminateBackground));
    public static readonly StyledProperty<IBrush?> IndeterminateHoverBackgroundProperty = AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(IndeterminateHoverBackground));
    public static readonly StyledProperty<IBrush?> IndeterminateDisabledBackgroundProperty = AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(IndeterminateDisabledBackground));

    // BorderBrush
    public static readonly StyledProperty<IBrush?> HoverBorderBrushProperty = Button.HoverBorderBrushProperty.AddOwner<CheckBox>();
    /// <summary>
    /// The border brushes mirror the Foreground and Background groups: three borrowed from Button
    /// for the plain states, then six registered here for the checked and indeterminate states.
    /// </summary>
    public static readonly StyledProperty<IBrush?> PressedBorderBrushProperty = Button.PressedBorderBrushProperty.AddOwner<CheckBox>();
    public static readonly StyledProperty<IBrush?> DisabledBorderBrushProperty = Button.DisabledBorderBrushProperty.AddOwner<CheckBox>();
    /// <summary>
    /// This is one of the nine properties listed in AffectsRender, so setting it marks the
    /// control's visual as needing a redraw.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedBorderBrushProperty = AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(CheckedBorderBrush));
    public static readonly StyledProperty<IBrush?> CheckedHoverBorderBrushProperty = AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(CheckedHoverBorderBrush));
    public static readonly StyledProperty<IBrush?> CheckedDisabledBorderBrushProperty = AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(CheckedDisabledBorderBrush));
    /// <summary>
    /// The indeterminate border set is registered but, like the other Indeterminate brushes, is not
    /// in the AffectsRender list.
    /// </summary>
    public static readonly StyledProperty<IBrush?> IndeterminateBorderBrushProperty = AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(IndeterminateBorderBrush));
    public static readonly StyledProperty<IBrush?> IndeterminateHoverBorderBrushProperty = AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(IndeterminateHoverBorderBrush));
    public static readonly StyledProperty<IBrush?> IndeterminateDisabledBorderBrushProperty = AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(IndeterminateDisabledBorderBrush));

    // Box
    /// <summary>
    /// Defines the <see cref="BoxWidth"/> property.
    /// </summary>
    public static readonly StyledProperty<double?> BoxWidthProperty = 
        AvaloniaProperty.Register<CheckBox, double?>(nameof(BoxWidth));
    /// <summary>
    /// Defines the <see cref="BoxHeight"/> property.
    /// </summary>
    public static readonly StyledProperty<double?> BoxHeightProperty =
        AvaloniaProperty.Register<CheckBox, double?>(nameof(BoxHeight));
    /// <summary>
    /// Defines the <see cref="BoxStretch"/> property.
    /// </summary>
    public static readonly StyledProperty<Stretch> BoxStretchProperty =
        AvaloniaProperty.Register<CheckBox, Stretch>(nameof(BoxStretch));
    /// <summary>
    /// Defines the <see cref="BoxMargin"/> property.
    /// </summary>
    public static readonly StyledProperty<Thickness> BoxMarginProperty =
        AvaloniaProperty.Register<CheckBox, Thickness>(nameof(BoxMargin));
    /// <summary>
    /// Defines the <see cref="BoxIcon"/> property.
    /// </summary>
    public static readonly StyledProperty<Geometry?> BoxIconProperty =
        AvaloniaProperty.Register<CheckBox, Geometry?>(nameof(BoxIcon));
    /// <summary>
    /// Defines the <see cref="CheckedBoxIcon"/> property.
    /// </summary>
    public static readonly StyledProperty<Geometry?> CheckedBoxIconProperty =
        AvaloniaProperty.Register<CheckBox, Geometry?>(nameof(CheckedBoxIcon));

    /// <summary>
    /// Defines the <see cref="IndeterminateBoxIcon"/> property.
    /// </summary>
    public static readonly StyledProperty<Geometry?> IndeterminateBoxIconProperty =
        AvaloniaProperty.Register<CheckBox, Geometry?>(nameof(IndeterminateBoxIcon));

    // Fill, only for PathIcon

    /// <summary>
    /// Defines the <see cref="Fill"/> property.
    /// </summary>
    public static readonly StyledProperty<IBrush?> FillProperty =
        Controls.IconButton.FillProperty.AddOwner<CheckBox>();

    /// <summary>
    /// Defines the <see cref="HoverFill"/> property.
    /// </summary>
    public static readonly StyledProperty<IBrush?> HoverFillProperty =
        Controls.IconButton.HoverFillProperty.AddOwner<CheckBox>();

    /// <summary>
    /// Defines the <see cref="PressedFill"/> property.
    /// </summary>
    public static readonly StyledProperty<IBrush?> PressedFillProperty =
        Controls.IconButton.PressedFillProperty.AddOwner<CheckBox>();

    /// <summary>
    /// Defines the <see cref="DisabledFill"/> property.
    /// </summary>
    public static readonly StyledProperty<IBrush?> DisabledFillProperty =
        Controls.IconButton.DisabledFillProperty.AddOwner<CheckBox>();

    /// <summary>
    /// Defines the <see cref="CheckedFill"/> property.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedFillProperty =
        Controls.IconToggleButton.CheckedFillProperty.AddOwner<CheckBox>();

    /// <summary>
    /// Defines the <see cref="CheckedHoverFill"/> property.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedHoverFillProperty =
        Controls.IconToggleButton.CheckedHoverFillProperty.AddOwner<CheckBox>();

    /// <summary>
    /// Defines the <see cref="CheckedDisabledFill"/> property.
    /// </summary>
    public static readonly StyledProperty<IBrush?> CheckedDisabledFillProperty =
        Controls.IconToggleButton.CheckedDisabledFillProperty.AddOwner<CheckBox>();

    /// <summary>
    /// Defines the <see cref="IndeterminateFill"/> property.
    /// </summary>
    public static readonly StyledProperty<IBrush?> IndeterminateFillProperty =
        AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(IndeterminateFill));

    /// <summary>
    /// Defines the <see cref="IndeterminateHoverFill"/> property.
    /// </summary>
    public static readonly StyledProperty<IBrush?> IndeterminateHoverFillProperty =
        AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(IndeterminateHoverFill));

    /// <summary>
    /// Defines the <see cref="IndeterminateDisabledFill"/> property.
    /// </summary>
    public static readonly StyledProperty<IBrush?> IndeterminateDisabledFillProperty =
        AvaloniaProperty.Register<CheckBox, IBrush?>(nameof(IndeterminateDisabledFill));

    /// <summary>
    /// DisabledOpacity is borrowed from Button like the other disabled members. Its default
    /// therefore comes from Button's registration.
    /// </summary>
    public static readonly StyledProperty<double> DisabledOpacityProperty = Button.DisabledOpacityProperty.AddOwner<CheckBox>();

    /// <summary>
    /// A static constructor runs once, before the type is first used. That makes it the place for
    /// per-type property metadata rather than per-instance setup.
    /// </summary>
    static CheckBox()
    {
        // AffectsRender registers a class-level handler so that any change to these nine
        // properties on a CheckBox calls InvalidateVisual. Only the Checked foreground, background
        // and border brushes are listed. Changes to the other properties in this file do not
        // trigger a redraw through this call.
        AffectsRender<CheckBox>(
            CheckedForegroundProperty,
            CheckedHoverForegroundProperty,
            CheckedDisabledForegroundProperty,
            CheckedBackgroundProperty,
            CheckedHoverBackgroundProperty,
            CheckedDisabledBackgroundProperty,
            CheckedBorderBrushProperty,
            CheckedHoverBorderBrushProperty,
            CheckedDisabledBorderBrushProperty);
    }
    #region Properties

    /// <summary>
    /// GetValue returns the effective value after Avalonia resolves its priorities among animation,
    /// local value, style and inherited or default value. SetValue writes at local priority, which
    /// outranks style setters.
    /// </summary>
    public TextAlignment TextAlignment
    {
        get => GetValue(TextAlignmentProperty);
        set => SetValue(TextAlignmentProperty, value);
    }

    /// <summary>
    /// TextWrapping stores the wrap mode only. Nothing in this class applies it to any text.
    /// </summary>
    public TextWrapping TextWrapping
    {
        get => GetValue(TextWrappingProperty);
        set => SetValue(TextWrappingProperty, value);
    }

    /// <summary>
    /// TextTrimming follows the same pattern, reading and writing the property object shared with
    /// TextBlock.
    /// </summary>
    public TextTrimming TextTrimming
    {
        get => GetValue(TextTrimmingProperty);
        set => SetValue(TextTrimmingProperty, value);
    }

    /// <summary>
    /// LineHeight is a plain double with no coercion or validation here, so any value a caller sets
    /// is stored as given.
    /// </summary>
    public double LineHeight
    {
        get => GetValue(LineHeightProperty);
        set => SetValue(LineHeightProperty, value);
    }

    /// <summary>
    /// HoverForeground reads the shared Button property, so a value set through either owner's
    /// property object is seen here.
    /// </summary>
    public IBrush? HoverForeground
    {
        get => GetValue(HoverForegroundProperty);
        set => SetValue(HoverForegroundProperty, value);
    }

    public IBrush? PressedForeground
    {
        get => GetValue(PressedForegroundProperty);
        set => SetValue(PressedForegroundProperty, value);
    }

    public IBrush? DisabledForeground
    {
        get => GetValue(DisabledForegroundProperty);
        set => SetValue(DisabledForegroundProperty, value);
    }

    /// <summary>
    /// CheckedForeground writes the property listed in AffectsRender, so assigning it also
    /// schedules a redraw of this control.
    /// </summary>
    public IBrush? CheckedForeground
    {
        get => GetValue(CheckedForegroundProperty);
        set => SetValue(CheckedForegroundProperty, value);
    }

    public IBrush? CheckedHoverForeground
    {
        get => GetValue(CheckedHoverForegroundProperty);
        set => SetValue(CheckedHoverForegroundProperty, value);
    }

    public IBrush? CheckedDisabledForeground
    {
        get => GetValue(CheckedDisabledForegroundProperty);
        set => SetValue(CheckedDisabledForegroundProperty, value);
    }

    /// <summary>
    /// IndeterminateForeground is not in the AffectsRender list, so assigning it stores the brush
    /// without that class handler requesting a redraw.
    /// </summary>
    public IBrush? IndeterminateForeground
    {
        get => GetValue(IndeterminateForegroundProperty);
        set => SetValue(IndeterminateForegroundProperty, value);
    }

    public IBrush? IndeterminateHoverForeground
    {
        get => GetValue(IndeterminateHoverForegroundProperty);
        set => SetValue(IndeterminateHoverForegroundProperty, value);
    }

    public IBrush? IndeterminateDisabledForeground
    {
        get => GetValue(IndeterminateDisabledForegroundProperty);
        set => SetValue(IndeterminateDisabledForegroundProperty, value);
    }

    /// <summary>
    /// HoverBackground is the shared Button property. A style that targets Button's property object
    /// also targets this wrapper.
    /// </summary>
    public IBrush? HoverBackground
    {
        get => GetValue(HoverBackgroundProperty);
        set => SetValue(HoverBackgroundProperty, value);
    }

    public IBrush? PressedBackground
    {
        get => GetValue(PressedBackgroundProperty);
        set => SetValue(PressedBackgroundProperty, value);
    }

    public IBrush? DisabledBackground
    {
        get => GetValue(DisabledBackgroundProperty);
        set => SetValue(DisabledBackgroundProperty, value);
    }

    /// <summary>
    /// CheckedBackground is one of the properties listed in AffectsRender.
    /// </summary>
    public IBrush? CheckedBackground
    {
        get => GetValue(CheckedBackgroundProperty);
        set => SetValue(CheckedBackgroundProperty, value);
    }

    public IBrush? CheckedHoverBackground
    {
        get => GetValue(CheckedHoverBackgroundProperty);
        set => SetValue(CheckedHoverBackgroundProperty, value);
    }

    public IBrush? CheckedDisabledBackground
    {
        get => GetValue(CheckedDisabledBackgroundProperty);
        set => SetValue(CheckedDisabledBackgroundProperty, value);
    }

    /// <summary>
    /// IndeterminateBackground is registered on this class and is not in the AffectsRender list.
    /// </summary>
    public IBrush? IndeterminateBackground
    {
        get => GetValue(IndeterminateBackgroundProperty);
        set => SetValue(IndeterminateBackgroundProperty, value);
    }

    public IBrush? IndeterminateHoverBackground
    {
        get => GetValue(IndeterminateHoverBackgroundProperty);
        set => SetValue(IndeterminateHoverBackgroundProperty, value);
    }

    public IBrush? IndeterminateDisabledBackground
    {
        get => GetValue(IndeterminateDisabledBackgroundProperty);
        set => SetValue(IndeterminateDisabledBackgroundProperty, value);
    }

    /// <summary>
    /// HoverBorderBrush is shared with Button through AddOwner, like the other hover brushes.
    /// </summary>
    public IBrush? HoverBorderBrush
    {
        get => GetValue(HoverBorderBrushProperty);
        set => SetValue(HoverBorderBrushProperty, value);
    }

    public IBrush? PressedBorderBrush
    {
        get => GetValue(PressedBorderBrushProperty);
        set => SetValue(PressedBorderBrushProperty, value);
    }

    public IBrush? DisabledBorderBrush
    {
        get => GetValue(DisabledBorderBrushProperty);
        set => SetValue(DisabledBorderBrushProperty, value);
    }

    /// <summary>
    /// CheckedBorderBrush is the last of the nine AffectsRender entries for the checked state.
    /// </summary>
    public IBrush? CheckedBorderBrush
    {
        get => GetValue(CheckedBorderBrushProperty);
        set => SetValue(CheckedBorderBrushProperty, value);
    }

    public IBrush? CheckedHoverBorderBrush
    {
        get => GetValue(CheckedHoverBorderBrushProperty);
        set => SetValue(CheckedHoverBorderBrushProperty, value);
    }

    public IBrush? CheckedDisabledBorderBrush
    {
        get => GetValue(CheckedDisabledBorderBrushProperty);
        set => SetValue(CheckedDisabledBorderBrushProperty, value);
    }

    /// <summary>
    /// IndeterminateBorderBrush is null until it is set locally or by a style.
    /// </summary>
    public IBrush? IndeterminateBorderBrush
    {
        get => GetValue(IndeterminateBorderBrushProperty);
        set => SetValue(IndeterminateBorderBrushProperty, value);
    }

    public IBrush? IndeterminateHoverBorderBrush
    {
        get => GetValue(IndeterminateHoverBorderBrushProperty);
        set => SetValue(IndeterminateHoverBorderBrushProperty, value);
    }

    public IBrush? IndeterminateDisabledBorderBrush
    {
        get => GetValue(IndeterminateDisabledBorderBrushProperty);
        set => SetValue(IndeterminateDisabledBorderBrushProperty, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="BoxWidth"/> property.
    /// </summary>
    public double? BoxWidth
    {
        // The nullable type lets null mean that no width was given, which is distinct from an
        // explicit 0. The registration supplies no default, so it starts as null.
        get => GetValue(BoxWidthProperty);
        set => SetValue(BoxWidthProperty, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="BoxHeight"/> property.
    /// </summary>
    public double? BoxHeight
    {
        // BoxHeight is independent of BoxWidth. Setting one does not change the other.
        get => GetValue(BoxHeightProperty);
        set => SetValue(BoxHeightProperty, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="BoxStretch"/> property.
    /// </summary>
    public Stretch BoxStretch
    {
        // No default is given, so the value starts at the enum's zero member, Stretch.None.
        get => GetValue(BoxStretchProperty);
        set => SetValue(BoxStretchProperty, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="BoxMargin"/> property.
    /// </summary>
    public Thickness BoxMargin
    {
        // An unset Thickness is the default struct, which means zero on all four sides.
        get => GetValue(BoxMarginProperty);
        set => SetValue(BoxMarginProperty, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="BoxIcon"/> property.
    /// </summary>
    public Geometry? BoxIcon
    {
        // BoxIcon holds a Geometry for the unchecked box. It starts as null when nothing assigns
        // it.
        get => GetValue(BoxIconProperty);
        set => SetValue(BoxIconProperty, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="CheckedBoxIcon"/> property.
    /// </summary>
    public Geometry? CheckedBoxIcon
    {
        // CheckedBoxIcon is a separate geometry for the checked state. Setting it has no effect on
        // BoxIcon.
        get => GetValue(CheckedBoxIconProperty);
        set => SetValue(CheckedBoxIconProperty, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="IndeterminateBoxIcon"/> property.
    /// </summary>
    public Geometry? IndeterminateBoxIcon
    {
        // IndeterminateBoxIcon completes the three-icon set, one geometry per value of IsChecked.
        get => GetValue(IndeterminateBoxIconProperty);
        set => SetValue(IndeterminateBoxIconProperty, value);
    }
    // Fill, only for PathIcon

    /// <summary>
    /// Gets or sets the <see cref="Fill"/> property.
    /// </summary>
    public IBrush? Fill
    {
        // Fill is the same property object as IconButton.FillProperty. A setter keyed on
        // IconButton's property applies here as well.
        get => GetValue(FillProperty);
        set => SetValue(FillProperty, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="HoverFill"/> property.
    /// </summary>
    public IBrush? HoverFill
    {
        // HoverFill is shared with IconButton like the other unchecked fill brushes.
        get => GetValue(HoverFillProperty);
        set => SetValue(HoverFillProperty, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="PressedFill"/> property.
    /// </summary>
    public IBrush? PressedFill
    {
        // PressedFill exists only for the unchecked set. The checked and indeterminate fill groups
        // have no pressed variant.
        get => GetValue(PressedFillProperty);
        set => SetValue(PressedFillProperty, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="DisabledFill"/> property.
    /// </summary>
    public IBrush? DisabledFill
    {
        get => GetValue(DisabledFillProperty);
        set => SetValue(DisabledFillProperty, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="CheckedFill"/> property.
    /// </summary>
    public IBrush? CheckedFill
    {
        // The checked fills come from IconToggleButton rather than IconButton, because IconButton
        // defines only the plain states.
        get => GetValue(CheckedFillProperty);
        set => SetValue(CheckedFillProperty, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="CheckedHoverFill"/> property.
    /// </summary>
    public IBrush? CheckedHoverFill
    {
        // CheckedHoverFill is shared through AddOwner with IconToggleButton's property.
        get => GetValue(CheckedHoverFillProperty);
        set => SetValue(CheckedHoverFillProperty, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="CheckedDisabledFill"/> property.
    /// </summary>
    public IBrush? CheckedDisabledFill
    {
        // CheckedDisabledFill is not in the AffectsRender list, unlike the checked foreground,
        // background and border brushes.
        get => GetValue(CheckedDisabledFillProperty);
        set => SetValue(CheckedDisabledFillProperty, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="IndeterminateFill"/> property.
    /// </summary>
    public IBrush? IndeterminateFill
    {
        // The indeterminate fill set is registered fresh on this class, since neither icon control
        // supplies it.
        get => GetValue(IndeterminateFillProperty);
        set => SetValue(IndeterminateFillProperty, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="IndeterminateHoverFill"/> property.
    /// </summary>
    public IBrush? IndeterminateHoverFill
    {
        // IndeterminateHoverFill starts as null with no registered default.
        get => GetValue(IndeterminateHoverFillProperty);
        set => SetValue(IndeterminateHoverFillProperty, value);
    }

    /// <summary>
    /// Gets or sets the <see cref="IndeterminateDisabledFill"/> property.
    /// </summary>
    public IBrush? IndeterminateDisabledFill
    {
        // IndeterminateDisabledFill closes the fill group and is stored without any coercion.
        get => GetValue(IndeterminateDisabledFillProperty);
        set => SetValue(IndeterminateDisabledFillProperty, value);
    }

    public double DisabledOpacity
    {
        // DisabledOpacity is stored as given. This class does not clamp it to any range or apply
        // it to Opacity itself.
        get => GetValue(DisabledOpacityProperty);
        set => SetValue(DisabledOpacityProperty, value);
    }

    #endregion
}
