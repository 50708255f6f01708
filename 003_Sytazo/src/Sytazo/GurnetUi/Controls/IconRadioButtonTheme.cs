/*
 * Builds the control theme for IconRadioButton in code, rather than in markup. Create adds base
 * setters, then one set of nested styles per visual state. Each state style targets three named
 * template parts: the content presenter, the icon path and the root border. Each property on those
 * parts is bound to state-prefixed properties of the control, such as CheckedFill or
 * HoverBackground. A fallback chain picks among them, ending with the plain property. State builds
 * each selector, PartStyle narrows it to a template part, and FirstUsable builds the fallback
 * binding.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Sytazo.GurnetUi.Converters;
using Shape = Avalonia.Controls.Shapes.Shape;
using ShapePath = Avalonia.Controls.Shapes.Path;

namespace Sytazo.GurnetUi.Controls;

public static partial class IconRadioButtonTheme
{
    public static ControlTheme Create()
    {
        // A null focus adorner means no focus visual is drawn.
        var theme = new ControlTheme(typeof(IconRadioButton));
        theme.Setters.Add(new Setter(Control.FocusAdornerProperty, null));
        theme.Setters.Add(new Setter(Layoutable.UseLayoutRoundingProperty, true));
        theme.Setters.Add(new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
        theme.Setters.Add(new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
        theme.Setters.Add(new Setter(ImageRadioButtonBase.LayoutProperty, ImageButtonLayout.ImageUnderContent));
        theme.Setters.Add(new Setter(ImageRadioButtonBase.ImageStretchProperty, Stretch.Fill));
        // The Self binding is evaluated on the IconRadioButton itself, so the image size follows
        // the control's own Width and Height.
        theme.Setters.Add(new Setter(ImageRadioButtonBase.ImageWidthProperty, SelfBinding("Width")));
        theme.Setters.Add(new Setter(ImageRadioButtonBase.ImageHeightProperty, SelfBinding("Height")));
        theme.Setters.Add(new Setter(IconRadioButton.FillProperty, new DynamicResourceExtension("brush-icon-gray-primary")));
        theme.Setters.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("brush-text-gray-primary")));
        // Alpha byte zero gives a fully transparent background.
        theme.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFFu)));
        theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<IconRadioButton>(BuildTemplate)));

        // Each state lists its prefixes from most to least specific. Pressed falls back to Hover
        // values, and Checked falls back to Pressed values.
        AddStateStyles(theme, State(true, ":pointerover"), false, "Hover");
        AddStateStyles(theme, State(true, ":pressed"), false, "Pressed", "Hover");
        AddStateStyles(theme, State(true, ":checked"), false, "Checked", "Pressed");
        // The combined checked and hover state is added after the single-class states, so it wins
        // where both match.
        AddStateStyles(theme, State(true, ":checked", ":pointerover"), false, "CheckedHover", "Checked", "Pressed");
        // Disabled states skip the IsEnabled test and pass dimmed as true, so the root also gets
        // the disabled opacity.
        AddStateStyles(theme, State(false, ":disabled"), true, "Disabled");
        AddStateStyles(theme, State(false, ":checked", ":disabled"), true, "CheckedDisabled", "Disabled");

        return theme;
    }

    private static void AddStateStyles(ControlTheme theme, Func<Selector?, Selector> state, bool dimmed, params string[] prefixes)
    {
        var content = PartStyle<ContentPresenter>(state, "PART_Content");
        content.Setters.Add(FirstUsable(ContentPresenter.ForegroundProperty, prefixes, "Foreground"));
        theme.Children.Add(content);

        var image = PartStyle<ShapePath>(state, "PART_Image");
        image.Setters.Add(FirstUsable(ShapePath.DataProperty, prefixes, "Data"));
        image.Setters.Add(FirstUsable(Shape.FillProperty, prefixes, "Fill"));
        theme.Children.Add(image);

        var root = PartStyle<Border>(state, "PART_TemplateRoot");
        root.Setters.Add(FirstUsable(Border.BackgroundProperty, prefixes, "Background"));
        root.Setters.Add(FirstUsable(Border.BorderBrushProperty, prefixes, "BorderBrush"));
        if (dimmed)
        {
            // Opacity comes from the control's DisabledOpacity, bound through the templated
            // parent.
            root.Setters.Add(new Setter(Visual.OpacityProperty, TemplatedParentBinding("DisabledOpacity", BindingMode.Default)));
        }
        theme.Children.Add(root);
    }

    private static Func<Selector?, Selector> State(bool requireEnabled, params string[] classes)
    {
        return x =>
        {
            // Nesting makes the selector relative to the control the theme is applied to.
            var selector = x.Nesting();
            if (requireEnabled)
            {
                selector = selector.PropertyEquals(InputElement.IsEnabledProperty, true);
            }
            foreach (var name in classes)
            {
                selector = selector.Class(name);
            }
            return selector;
        };
    }

    private static Style PartStyle<T>(Func<Selector?, Selector> state, string partName) where T : Control
    {
        // Matches only a part of type T with this name, inside the control's template.
        return new Style(x => state(x).Template().OfType<T>().Name(partName));
    }

    private static Setter FirstUsable(AvaloniaProperty property, string[] prefixes, string name)
    {
        var multiBinding = new MultiBinding
        {
            Converter = MultiObjectConverters.FirstUsableObject,
            Mode = BindingMode.OneWay,
        };
        // For prefixes "Checked" and "Pressed" with name "Fill", the bindings are CheckedFill,
        // then PressedFill, then Fill, in that order.
        foreach (var prefix in prefixes)
        {
            multiBinding.Bindings.Add(TemplatedParentBinding(prefix + name, BindingMode.OneWay));
        }
        // The unprefixed property is added last, as the final fallback when no state-specific
        // value applies.
        multiBinding.Bindings.Add(TemplatedParentBinding(name, BindingMode.OneWay));
        return new Setter(property, multiBinding);
    }

    private static Binding TemplatedParentBinding(string path, BindingMode mode)
    {
        return new Binding(path, mode)
        {
            RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
        };
    }

    private static Binding SelfBinding(string path)
    {
        return new Binding(path)
        {
            RelativeSource = new RelativeSource(RelativeSourceMode.Self),
        };
    }
}
