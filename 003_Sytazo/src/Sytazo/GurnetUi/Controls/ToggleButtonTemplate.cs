/*
 * Builds the visual tree that a ToggleButton shows, in code rather than markup: a Border that
 * holds a ContentPresenter. Create wraps Build in a FuncControlTemplate, so every button using the
 * template gets its own new tree. Both elements are registered by name in the template's name
 * scope. Template bindings tie them to the owning button's properties. The Border takes the
 * background, border and corner settings, and the presenter takes the content, padding, font, text
 * and alignment settings.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Controls.Presenters;

namespace Sytazo.GurnetUi.Controls
{
    internal static class ToggleButtonTemplate
    {
        public static FuncControlTemplate<ToggleButton> Create()
        {
            // The first lambda argument is ignored because Build needs only the name scope, and
            // template bindings attach to whichever ToggleButton the tree is applied to.
            return new FuncControlTemplate<ToggleButton>((_, scope) => Build(scope));
        }

        private static Control Build(INameScope scope)
        {
            var root = new Border();
            root.Name = "PART_TemplateRoot";
            // The Name property and the key registered in the scope must match, so that lookups by
            // name find this element.
            scope.Register("PART_TemplateRoot", root);
            root.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));
            root.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty));
            root.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty));
            root.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty));
            root.Bind(Layoutable.UseLayoutRoundingProperty, new TemplateBinding(Layoutable.UseLayoutRoundingProperty));

            var content = new ContentPresenter();
            root.Child = content;
            content.Name = "PART_Content";
            scope.Register("PART_Content", content);
            content.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty));
            // The button's Padding becomes the presenter's Margin, so Padding 8 puts 8 units of
            // space between the content and the Border's inner edge.
            content.Bind(Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty));
            content.Bind(ContentPresenter.FontSizeProperty, new TemplateBinding(TemplatedControl.FontSizeProperty));
            content.Bind(ContentPresenter.FontStyleProperty, new TemplateBinding(TemplatedControl.FontStyleProperty));
            content.Bind(ContentPresenter.FontFamilyProperty, new TemplateBinding(TemplatedControl.FontFamilyProperty));
            content.Bind(ContentPresenter.FontWeightProperty, new TemplateBinding(TemplatedControl.FontWeightProperty));
            content.Bind(ContentPresenter.FontStretchProperty, new TemplateBinding(TemplatedControl.FontStretchProperty));
            content.Bind(ContentPresenter.ForegroundProperty, new TemplateBinding(TemplatedControl.ForegroundProperty));
            content.Bind(ContentPresenter.LineHeightProperty, new TemplateBinding(ToggleButton.LineHeightProperty));
            content.Bind(ContentPresenter.TextTrimmingProperty, new TemplateBinding(ToggleButton.TextTrimmingProperty));
            content.Bind(ContentPresenter.TextWrappingProperty, new TemplateBinding(ToggleButton.TextWrappingProperty));
            content.Bind(ContentPresenter.TextAlignmentProperty, new TemplateBinding(ToggleButton.TextAlignmentProperty));
            content.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty));
            // The button's content alignments set the presenter's own alignment, which places it
            // inside the Border.
            content.Bind(Layoutable.VerticalAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty));
            content.Bind(Layoutable.HorizontalAlignmentProperty, new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty));

            // Only the Border is returned, and the presenter is reached through its Child.
            return root;
        }
    }
}
