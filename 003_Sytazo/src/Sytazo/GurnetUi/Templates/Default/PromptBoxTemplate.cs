/*
 * Builds the default visual tree for the PromptBox control as a control template written in code
 * rather than markup. The tree is a bordered root holding a padded two-row grid, with the icon,
 * title and content above and an option checkbox and two action buttons below, plus a close button
 * laid over the top-right corner. Nearly every visual property is a TemplateBinding back to the
 * templated PromptBox, so setting or styling the control's properties restyles the tree. The four
 * interactive parts are created first, registered in the template name scope under their PART_
 * names, then placed into the layout. The action buttons' columns and the secondary button's
 * visibility are derived from the Layout property through converters.
 */
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Media;
using Sytazo.GurnetUi.Converters;
using Button = Sytazo.GurnetUi.Controls.Button;
using CheckBox = Sytazo.GurnetUi.Controls.CheckBox;
using IconButton = Sytazo.GurnetUi.Controls.IconButton;
using PromptBox = Sytazo.GurnetUi.Controls.PromptBox;

namespace Sytazo.GurnetUi.Templates.Default;

/// <summary>
/// 提示框的默认控件模板
/// </summary>
public static class PromptBoxTemplate
{
    /// <summary>
    /// FuncControlTemplate calls Build each time the template is applied, so every PromptBox gets
    /// its own fresh control tree while sharing this single template object.
    /// </summary>
    public static readonly FuncControlTemplate<PromptBox> Template = new(Build);

    /// <summary>
    /// Creates the named parts, nests them into the layout grids and returns the outer Border as
    /// the template root; the parts are registered in the scope passed in for this application of
    /// the template.
    /// </summary>
    private static Control Build(PromptBox owner, INameScope scope)
    {
        // Content and visibility only flow from the control into the checkbox. IsChecked uses an
        // explicit TwoWay Binding on the templated parent so that the user's toggles are written
        // back to IsExtensionConfigCheckBoxChecked. That path is a plain string, so renaming the
        // property breaks the binding without a compile error. The checkbox sits in the footer's
        // left Auto column.
        var checkBox = new CheckBox
        {
            Name = "PART_ExtensionConfigCheckBox",
            [Grid.ColumnProperty] = 0,
            [Layoutable.HorizontalAlignmentProperty] = HorizontalAlignment.Left,
            [!ContentControl.ContentProperty] = new TemplateBinding(PromptBox.ExtensionConfigTextProperty),
            [!Visual.IsVisibleProperty] = new TemplateBinding(PromptBox.IsExtensionConfigCheckBoxVisibleProperty),
            [!ToggleButton.IsCheckedProperty] = new Binding("IsExtensionConfigCheckBoxChecked", BindingMode.TwoWay)
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
            }
        };
        // The registered name matches the Name set above, so a lookup of
        // PART_ExtensionConfigCheckBox in the applied template resolves to this instance.
        scope.Register("PART_ExtensionConfigCheckBox", checkBox);

        // Its column is not fixed. Layout is converted with the primary-button parameter, so the
        // layout setting decides which of the three inner footer columns the button occupies.
        // IsDefault and IsCancel let Enter or Escape activate it. It has no visibility binding of
        // its own.
        var primaryButton = new Button
        {
            Name = "PART_PrimaryButton",
            Classes =
            {
                "Styled_PromptBox_Button",
                "Styled_PromptBox_PrimaryButton"
            },
            [!ContentControl.ContentProperty] = new TemplateBinding(PromptBox.PrimaryButtonTextProperty),
            [!Avalonia.Controls.Button.IsDefaultProperty] = new TemplateBinding(PromptBox.IsPrimaryButtonDefaultProperty),
            [!Avalonia.Controls.Button.IsCancelProperty] = new TemplateBinding(PromptBox.IsPrimaryButtonCancelProperty),
            [!Grid.ColumnProperty] = new TemplateBinding(PromptBox.LayoutProperty)
            {
                Converter = ControlConverters.PromptBoxLayout,
                ConverterParameter = PromptBoxLayoutConverter.PrimaryButtonColumnParameter
            }
        };
        // Registered under the same name as its Name property.
        scope.Register("PART_PrimaryButton", primaryButton);

        // Takes its column from the same converter as the primary button, using the
        // secondary-button parameter. Its visibility comes from PromptBoxLayoutToVisibility, which
        // is the same converter and source the spacer Border uses, so the spacer and this button
        // are shown or hidden together.
        var secondaryButton = new Button
        {
            Name = "PART_SecondaryButton",
            Classes =
            {
                "Styled_PromptBox_Button",
                "Styled_PromptBox_SecondaryButton"
            },
            [!ContentControl.ContentProperty] = new TemplateBinding(PromptBox.SecondaryButtonTextProperty),
            [!Avalonia.Controls.Button.IsCancelProperty] = new TemplateBinding(PromptBox.IsSecondaryButtonCancelProperty),
            [!Avalonia.Controls.Button.IsDefaultProperty] = new TemplateBinding(PromptBox.IsSecondaryButtonDefaultProperty),
            [!Grid.ColumnProperty] = new TemplateBinding(PromptBox.LayoutProperty)
            {
                Converter = ControlConverters.PromptBoxLayout,
                ConverterParameter = PromptBoxLayoutConverter.SecondaryButtonColumnParameter
            },
            [!Visual.IsVisibleProperty] = new TemplateBinding(PromptBox.LayoutProperty)
            {
                Converter = ControlConverters.PromptBoxLayoutToVisibility
            }
        };
        // Registered under the same name as its Name property.
        scope.Register("PART_SecondaryButton", secondaryButton);

        // The close button is a sibling of the padded content grid inside the root grid, so
        // Padding does not move it. CloseButtonMargin alone offsets it from the top-right corner
        // of the border.
        var closeButton = new IconButton
        {
            Name = "PART_CloseButton",
            [Layoutable.VerticalAlignmentProperty] = VerticalAlignment.Top,
            [Layoutable.HorizontalAlignmentProperty] = HorizontalAlignment.Right,
            [!Layoutable.MarginProperty] = new TemplateBinding(PromptBox.CloseButtonMarginProperty),
            [!Avalonia.Controls.Button.IsDefaultProperty] = new TemplateBinding(PromptBox.IsCloseButtonDefaultProperty),
            [!Avalonia.Controls.Button.IsCancelProperty] = new TemplateBinding(PromptBox.IsCloseButtonCancelProperty),
            [!Visual.IsVisibleProperty] = new TemplateBinding(PromptBox.IsCloseButtonVisibleProperty)
        };
        // Registered under the same name as its Name property.
        scope.Register("PART_CloseButton", closeButton);

        // The header sets no row, so it lands in the content grid's first, star-sized row and
        // fills the height left after the footer. The Auto column holds the icon and the Star
        // column holds the text.
        var headerArea = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star)
            },
            Children =
            {
                new Grid
                {
                    // Top alignment keeps the icon level with the first line of the title when the
                    // text wraps to several lines.
                    [Grid.ColumnProperty] = 0,
                    [Layoutable.VerticalAlignmentProperty] = VerticalAlignment.Top,
                    Children =
                    {
                        new Image
                        {
                            // The image is hidden when Icon is null. A hidden child takes no
                            // layout space, so the Auto column collapses to zero width and the
                            // text starts at the left edge.
                            [!Image.SourceProperty] = new TemplateBinding(PromptBox.IconProperty),
                            [!Layoutable.WidthProperty] = new TemplateBinding(PromptBox.IconWidthProperty),
                            [!Layoutable.HeightProperty] = new TemplateBinding(PromptBox.IconHeightProperty),
                            [!Image.StretchProperty] = new TemplateBinding(PromptBox.IconStretchProperty),
                            [!Layoutable.MarginProperty] = new TemplateBinding(PromptBox.IconMarginProperty),
                            [!Visual.IsVisibleProperty] = new TemplateBinding(PromptBox.IconProperty)
                            {
                                Converter = ObjectConverters.IsNotNull
                            }
                        }
                    }
                },
                new Grid
                {
                    [Grid.ColumnProperty] = 1,
                    Children =
                    {
                        new StackPanel
                        {
                            // The vertical stack puts the title above the content. The content
                            // presenter forwards the control's font, foreground and text settings,
                            // and it is hidden when Content is null so that ContentMargin leaves
                            // no gap.
                            Children =
                            {
                                new TextBlock
                                {
                                    // Wrapping lets a long title run over several lines, with
                                    // character ellipsis as the trimming mode. The title is hidden
                                    // when it is null or empty, so TitleMargin adds no space in
                                    // that case.
                                    [TextBlock.TextTrimmingProperty] = TextTrimming.CharacterEllipsis,
                                    [TextBlock.TextWrappingProperty] = TextWrapping.Wrap,
                                    [!TextBlock.TextProperty] = new TemplateBinding(PromptBox.TitleProperty),
                                    [!Layoutable.MarginProperty] = new TemplateBinding(PromptBox.TitleMarginProperty),
                                    [!TextBlock.FontSizeProperty] = new TemplateBinding(PromptBox.TitleFontSizeProperty),
                                    [!TextBlock.FontWeightProperty] = new TemplateBinding(PromptBox.TitleFontWeightProperty),
                                    [!TextBlock.ForegroundProperty] = new TemplateBinding(PromptBox.TitleForegroundProperty),
                                    [!Visual.IsVisibleProperty] = new TemplateBinding(PromptBox.TitleProperty)
                                    {
                                        Converter = StringConverters.IsNotNullOrEmpty
                                    }
                                },
                                new ContentPresenter
                                {
                                    [!ContentPresenter.ContentProperty] = new TemplateBinding(ContentControl.ContentProperty),
                                    [!Layoutable.MarginProperty] = new TemplateBinding(PromptBox.ContentMarginProperty),
                                    [!ContentPresenter.FontSizeProperty] = new TemplateBinding(TemplatedControl.FontSizeProperty),
                                    [!ContentPresenter.FontStyleProperty] = new TemplateBinding(TemplatedControl.FontStyleProperty),
                                    [!ContentPresenter.FontFamilyProperty] = new TemplateBinding(TemplatedControl.FontFamilyProperty),
                                    [!ContentPresenter.FontWeightProperty] = new TemplateBinding(TemplatedControl.FontWeightProperty),
                                    [!ContentPresenter.FontStretchProperty] = new TemplateBinding(TemplatedControl.FontStretchProperty),
                                    [!ContentPresenter.ForegroundProperty] = new TemplateBinding(TemplatedControl.ForegroundProperty),
                                    [!ContentPresenter.LineHeightProperty] = new TemplateBinding(PromptBox.LineHeightProperty),
                                    [!ContentPresenter.TextTrimmingProperty] = new TemplateBinding(PromptBox.TextTrimmingProperty),
                                    [!ContentPresenter.TextWrappingProperty] = new TemplateBinding(PromptBox.TextWrappingProperty),
                                    [!ContentPresenter.TextAlignmentProperty] = new TemplateBinding(PromptBox.TextAlignmentProperty),
                                    [!ContentPresenter.ContentTemplateProperty] = new TemplateBinding(ContentControl.ContentTemplateProperty),
                                    [!Visual.IsVisibleProperty] = new TemplateBinding(ContentControl.ContentProperty)
                                    {
                                        Converter = ObjectConverters.IsNotNull
                                    }
                                }
                            }
                        }
                    }
                }
            }
        };

        // The footer goes in the Auto row, so its height fits the buttons. The inner button grid
        // is right-aligned in the Star column, which pins the buttons to the right while the
        // checkbox stays left. The spacer is fixed in the middle column with width
        // SpaceBetweenButtons. It separates the buttons only when the converter places them in
        // columns 0 and 2, and it hides along with the secondary button so no trailing gap
        // remains.
        var buttonContainer = new Grid
        {
            [Grid.RowProperty] = 1,
            [!Layoutable.MarginProperty] = new TemplateBinding(PromptBox.ButtonAreaMarginProperty),
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star)
            },
            Children =
            {
                checkBox,
                new Grid
                {
                    [Grid.ColumnProperty] = 1,
                    [Layoutable.HorizontalAlignmentProperty] = HorizontalAlignment.Right,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition(GridLength.Auto),
                        new ColumnDefinition(GridLength.Auto),
                        new ColumnDefinition(GridLength.Auto)
                    },
                    Children =
                    {
                        primaryButton,
                        new Border
                        {
                            [Grid.ColumnProperty] = 1,
                            [!Layoutable.WidthProperty] = new TemplateBinding(PromptBox.SpaceBetweenButtonsProperty),
                            [!Visual.IsVisibleProperty] = new TemplateBinding(PromptBox.LayoutProperty)
                            {
                                Converter = ControlConverters.PromptBoxLayoutToVisibility
                            }
                        },
                        secondaryButton
                    }
                }
            }
        };

        // Padding is applied as this grid's margin. A parameterless RowDefinition is star-sized,
        // so row 0 takes whatever height the Auto footer row leaves.
        var contentArea = new Grid
        {
            [!Layoutable.MarginProperty] = new TemplateBinding(TemplatedControl.PaddingProperty),
            RowDefinitions =
            {
                new RowDefinition(),
                new RowDefinition(GridLength.Auto)
            },
            Children =
            {
                headerArea,
                buttonContainer
            }
        };

        // The root Border forwards the control's background, border, corner radius and layout
        // rounding. Its inner grid has no row or column definitions, so the content and the close
        // button share one cell. The close button is added last, so it is drawn on top of the
        // content.
        return new Border
        {
            [!Border.BackgroundProperty] = new TemplateBinding(TemplatedControl.BackgroundProperty),
            [!Border.BorderBrushProperty] = new TemplateBinding(TemplatedControl.BorderBrushProperty),
            [!Border.CornerRadiusProperty] = new TemplateBinding(TemplatedControl.CornerRadiusProperty),
            [!Border.BorderThicknessProperty] = new TemplateBinding(TemplatedControl.BorderThicknessProperty),
            [!Layoutable.UseLayoutRoundingProperty] = new TemplateBinding(Layoutable.UseLayoutRoundingProperty),
            Child = new Grid
            {
                Children =
                {
                    contentArea,
                    closeButton
                }
            }
        };
    }
}
