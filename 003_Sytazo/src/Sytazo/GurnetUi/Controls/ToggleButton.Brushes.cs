/*
 * Adds a set of styleable appearance values to Avalonia's toggle button: brushes for hover,
 * pressed, disabled, checked, checked-and-hovered and checked-and-disabled states, an opacity for
 * the disabled state, and a command slot. Each value is an Avalonia styled property with a plain
 * CLR wrapper that forwards to GetValue and SetValue, so styles, bindings and local setters all go
 * through the same value store. The class only holds these values and reports its own style key;
 * nothing in it watches pointer, press or IsChecked changes or swaps brushes itself.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Styling;
using System.Windows.Input;

namespace Sytazo.GurnetUi.Controls;

/// <summary>
/// Inherits all toggling behaviour, including IsChecked and the Checked and Unchecked transitions,
/// unchanged from the Avalonia primitive.
/// </summary>
public class ToggleButton : Avalonia.Controls.Primitives.ToggleButton
{
	/// <summary>
	/// No default value is given at registration, so every brush property here reads null until a
	/// style, binding or setter supplies one.
	/// </summary>
	public static readonly StyledProperty<IBrush?> HoverBackgroundProperty = AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(HoverBackground));
	public static readonly StyledProperty<IBrush?> PressedBackgroundProperty = AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(PressedBackground));

	/// <summary>
	/// A double property with no registered default, so it reads 0 unless something assigns it.
	/// </summary>
	public static readonly StyledProperty<double> DisabledOpacityProperty = AvaloniaProperty.Register<ToggleButton, double>(nameof(DisabledOpacity));
	/// <summary>
	/// The three disabled brushes are separate from the checked-disabled brushes, so a button that
	/// is both checked and disabled can be given its own colours.
	/// </summary>
	public static readonly StyledProperty<IBrush?> DisabledForegroundProperty = AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(DisabledForeground));
	public static readonly StyledProperty<IBrush?> DisabledBackgroundProperty = AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(DisabledBackground));
	public static readonly StyledProperty<IBrush?> DisabledBorderBrushProperty = AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(DisabledBorderBrush));

	/// <summary>
	/// Checked brushes cover the resting checked state; the checked-hover and checked-disabled
	/// groups below are distinct properties and fall back to nothing automatically.
	/// </summary>
	public static readonly StyledProperty<IBrush?> CheckedForegroundProperty = AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(CheckedForeground));
	public static readonly StyledProperty<IBrush?> CheckedBackgroundProperty = AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(CheckedBackground));
	public static readonly StyledProperty<IBrush?> CheckedBorderBrushProperty = AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(CheckedBorderBrush));

	/// <summary>
	/// These apply when the button is checked and the pointer is over it, as opposed to
	/// HoverForeground and the related hover brushes, which carry no checked qualifier.
	/// </summary>
	public static readonly StyledProperty<IBrush?> CheckedHoverForegroundProperty = AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(CheckedHoverForeground));
	public static readonly StyledProperty<IBrush?> CheckedHoverBackgroundProperty = AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(CheckedHoverBackground));
	public static readonly StyledProperty<IBrush?> CheckedHoverBorderBrushProperty = AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(CheckedHoverBorderBrush));

	public static readonly StyledProperty<IBrush?> CheckedDisabledForegroundProperty = AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(CheckedDisabledForeground));
	public static readonly StyledProperty<IBrush?> CheckedDisabledBackgroundProperty = AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(CheckedDisabledBackground));
	public static readonly StyledProperty<IBrush?> CheckedDisabledBorderBrushProperty = AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(CheckedDisabledBorderBrush));
	/// <summary>
	/// Registered among the checked-disabled group but belongs to the unchecked hover set alongside
	/// HoverBackground and HoverBorderBrush.
	/// </summary>
	public static readonly StyledProperty<IBrush?> HoverForegroundProperty = AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(HoverForeground));

	public static readonly StyledProperty<IBrush?> PressedForegroundProperty = AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(PressedForeground));
	public static readonly StyledProperty<IBrush?> HoverBorderBrushProperty = AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(HoverBorderBrush));

	public static readonly StyledProperty<IBrush?> PressedBorderBrushProperty = AvaloniaProperty.Register<ToggleButton, IBrush?>(nameof(PressedBorderBrush));
	/// <summary>
	/// Stored as its own styled property beside the Command inherited from Button; this class never
	/// invokes it.
	/// </summary>
	public static readonly StyledProperty<ICommand?> ClickCommandProperty = AvaloniaProperty.Register<ToggleButton, ICommand?>(nameof(ClickCommand));

	/// <summary>
	/// Each wrapper below is a pass-through, so setting it locally takes precedence over style
	/// setters by Avalonia's value priority rules.
	/// </summary>
	public double DisabledOpacity
	{
		get => GetValue(DisabledOpacityProperty);
		set => SetValue(DisabledOpacityProperty, value);
	}

	public IBrush? DisabledForeground
	{
		get => GetValue(DisabledForegroundProperty);
		set => SetValue(DisabledForegroundProperty, value);
	}

	public IBrush? DisabledBackground
	{
		get { return GetValue(DisabledBackgroundProperty); }
		set { SetValue(DisabledBackgroundProperty, value); }
	}

	public IBrush? DisabledBorderBrush
	{
		get => GetValue(DisabledBorderBrushProperty);
		set => SetValue(DisabledBorderBrushProperty, value);
	}

	public IBrush? CheckedForeground
	{
		get => GetValue(CheckedForegroundProperty);
		set => SetValue(CheckedForegroundProperty, value);
	}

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

	public IBrush? CheckedBackground
	{
		get => GetValue(CheckedBackgroundProperty);
		set => SetValue(CheckedBackgroundProperty, value);
	}

	public IBrush? CheckedBorderBrush
	{
		get => GetValue(CheckedBorderBrushProperty);
		set => SetValue(CheckedBorderBrushProperty, value);
	}

	public IBrush? CheckedHoverForeground
	{
		get => GetValue(CheckedHoverForegroundProperty);
		set => SetValue(CheckedHoverForegroundProperty, value);
	}

	public IBrush? CheckedHoverBackground
	{
		get => GetValue(CheckedHoverBackgroundProperty);
		set => SetValue(CheckedHoverBackgroundProperty, value);
	}

	public IBrush? CheckedHoverBorderBrush
	{
		get => GetValue(CheckedHoverBorderBrushProperty);
		set => SetValue(CheckedHoverBorderBrushProperty, value);
	}

	public IBrush? CheckedDisabledForeground
	{
		get => GetValue(CheckedDisabledForegroundProperty);
		set => SetValue(CheckedDisabledForegroundProperty, value);
	}

	public IBrush? CheckedDisabledBackground
	{
		get => GetValue(CheckedDisabledBackgroundProperty);
		set => SetValue(CheckedDisabledBackgroundProperty, value);
	}

	public IBrush? CheckedDisabledBorderBrush
	{
		get => GetValue(CheckedDisabledBorderBrushProperty);
		set => SetValue(CheckedDisabledBorderBrushProperty, value);
	}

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

	public ICommand? ClickCommand
	{
		get => GetValue(ClickCommandProperty);
		set => SetValue(ClickCommandProperty, value);
	}
	/// <summary>
	/// Returns this derived type rather than GetType(), so any subclass of this control still looks
	/// up styles and templates keyed to this ToggleButton, while the override also keeps it from
	/// using the base primitive's theme.
	/// </summary>
	protected override Type StyleKeyOverride => typeof(ToggleButton);
}
