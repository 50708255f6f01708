/*
 * Builds the visual tree of a PromptBox template: a Border holding one grid in which a body (an
 * icon, title and content header above a button area) and a close button pinned to the top right
 * overlap. Most visual values come from the templated PromptBox through the local BindTemplate
 * helper, and fixed layout values are set directly at Template priority. Every element is wrapped
 * in BeginInit/EndInit, and each child's EndInit runs before its parent's. The four interactive
 * elements are named and registered in the context's name scope under PART_ names, which lets the
 * control look them up once the template is applied.
 */
namespace CompiledAvaloniaXaml
{
    using System.ComponentModel;
    using Avalonia;
    using Avalonia.Controls;
    using Avalonia.Controls.Presenters;
    using Avalonia.Controls.Primitives;
    using Avalonia.Data;
    using Avalonia.Data.Converters;
    using Avalonia.Layout;
    using Avalonia.Media;
    using PromptBox = Sytazo.GurnetUi.Controls.PromptBox;

    public partial class AvaloniaResources
    {
        private partial class XamlClosure_6
        {
            /// <summary>
            /// Gets the context from the service provider and stores the outer Border as
            /// IntermediateRoot before any child is created. The context's name scope later
            /// receives the PART_ registrations, and the finished Border is returned as the
            /// template root.
            /// </summary>
            public static object Build_20(System.IServiceProvider e)
            {
                XamlIlContext.Context<Avalonia.Styling.Styles> context = CreateContext(e);
                Border root = new Border();
                context.IntermediateRoot = root;
                ((ISupportInitialize)root).BeginInit();
                // These five bindings draw the PromptBox's own background, border brush, corner
                // radius, border thickness and layout rounding on this outer Border.
                BindTemplate(root, Border.BackgroundProperty, TemplatedControl.BackgroundProperty);
                BindTemplate(root, Border.BorderBrushProperty, TemplatedControl.BorderBrushProperty);
                BindTemplate(root, Border.CornerRadiusProperty, TemplatedControl.CornerRadiusProperty);
                BindTemplate(root, Border.BorderThicknessProperty, TemplatedControl.BorderThicknessProperty);
                BindTemplate(root, Layoutable.UseLayoutRoundingProperty, Layoutable.UseLayoutRoundingProperty);

                // No row or column definitions are added to rootGrid, so the body and the close
                // button share its single cell and overlap. The close button is added last and so
                // draws above the body.
                Grid rootGrid = new Grid();
                ((ISupportInitialize)rootGrid).BeginInit();
                root.Child = rootGrid;

                // Body: header with icon, title and content, then the button area
                Grid bodyGrid = new Grid();
                ((ISupportInitialize)bodyGrid).BeginInit();
                rootGrid.Children.Add(bodyGrid);
                // The PromptBox's Padding becomes the body's Margin. It insets the header and the
                // buttons but not the close button, which sits outside bodyGrid.
                BindTemplate(bodyGrid, Layoutable.MarginProperty, TemplatedControl.PaddingProperty);
                // A default RowDefinition is star-sized, so the header row takes whatever height
                // the Auto button row leaves.
                bodyGrid.RowDefinitions.Add(new RowDefinition());
                RowDefinition buttonAreaRow = new RowDefinition();
                // With GridUnitType.Auto the value 0 is ignored, and the row is only as tall as
                // the button area inside it.
                buttonAreaRow.SetValue(RowDefinition.HeightProperty, new GridLength(0, GridUnitType.Auto), BindingPriority.Template);
                bodyGrid.RowDefinitions.Add(buttonAreaRow);

                Grid headerGrid = new Grid();
                ((ISupportInitialize)headerGrid).BeginInit();
                bodyGrid.Children.Add(headerGrid);
                // The Auto column is only as wide as the icon, and the star column gives the rest
                // of the header width to the title and content.
                AddColumn(headerGrid, new GridLength(0, GridUnitType.Auto));
                AddColumn(headerGrid, new GridLength(1, GridUnitType.Star));

                Grid iconGrid = new Grid();
                ((ISupportInitialize)iconGrid).BeginInit();
                headerGrid.Children.Add(iconGrid);
                iconGrid.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
                // Top alignment keeps the icon level with the first line when the title or content
                // wraps onto several lines.
                iconGrid.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Top, BindingPriority.Template);

                Image icon = new Image();
                ((ISupportInitialize)icon).BeginInit();
                iconGrid.Children.Add(icon);
                BindTemplate(icon, Image.SourceProperty, PromptBox.IconProperty);
                BindTemplate(icon, Layoutable.WidthProperty, PromptBox.IconWidthProperty);
                BindTemplate(icon, Layoutable.HeightProperty, PromptBox.IconHeightProperty);
                BindTemplate(icon, Image.StretchProperty, PromptBox.IconStretchProperty);
                BindTemplate(icon, Layoutable.MarginProperty, PromptBox.IconMarginProperty);
                // The icon is hidden whenever Icon is null, so its width, height and margin take
                // no space in the Auto column.
                BindTemplate(icon, Visual.IsVisibleProperty, PromptBox.IconProperty, ObjectConverters.IsNotNull);
                ((ISupportInitialize)icon).EndInit();
                ((ISupportInitialize)iconGrid).EndInit();

                Grid textGrid = new Grid();
                ((ISupportInitialize)textGrid).BeginInit();
                headerGrid.Children.Add(textGrid);
                textGrid.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);

                StackPanel textStack = new StackPanel();
                ((ISupportInitialize)textStack).BeginInit();
                textGrid.Children.Add(textStack);

                TextBlock title = new TextBlock();
                ((ISupportInitialize)title).BeginInit();
                textStack.Children.Add(title);
                // Wrapping is set together with character-ellipsis trimming, so long titles break
                // across lines instead of running off to the right.
                title.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis, BindingPriority.Template);
                title.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap, BindingPriority.Template);
                BindTemplate(title, TextBlock.TextProperty, PromptBox.TitleProperty);
                BindTemplate(title, Layoutable.MarginProperty, PromptBox.TitleMarginProperty);
                BindTemplate(title, TextBlock.FontSizeProperty, PromptBox.TitleFontSizeProperty);
                BindTemplate(title, TextBlock.FontWeightProperty, PromptBox.TitleFontWeightProperty);
                BindTemplate(title, TextBlock.ForegroundProperty, PromptBox.TitleForegroundProperty);
                // The title is hidden when Title is null or empty, so TitleMargin leaves no gap
                // above the content.
                BindTemplate(title, Visual.IsVisibleProperty, PromptBox.TitleProperty, StringConverters.IsNotNullOrEmpty);
                ((ISupportInitialize)title).EndInit();

                // The presenter takes Content and ContentTemplate from the control. Font and
                // foreground come from the shared TemplatedControl properties, while line height,
                // trimming, wrapping and alignment come from PromptBox's own properties.
                ContentPresenter content = new ContentPresenter();
                ((ISupportInitialize)content).BeginInit();
                textStack.Children.Add(content);
                BindTemplate(content, ContentPresenter.ContentProperty, ContentControl.ContentProperty);
                BindTemplate(content, Layoutable.MarginProperty, PromptBox.ContentMarginProperty);
                BindTemplate(content, ContentPresenter.FontSizeProperty, TemplatedControl.FontSizeProperty);
                BindTemplate(content, ContentPresenter.FontStyleProperty, TemplatedControl.FontStyleProperty);
                BindTemplate(content, ContentPresenter.FontFamilyProperty, TemplatedControl.FontFamilyProperty);
                BindTemplate(content, ContentPresenter.FontWeightProperty, TemplatedControl.FontWeightProperty);
                BindTemplate(content, ContentPresenter.FontStretchProperty, TemplatedControl.FontStretchProperty);
                BindTemplate(content, ContentPresenter.ForegroundProperty, TemplatedControl.ForegroundProperty);
                BindTemplate(content, ContentPresenter.LineHeightProperty, PromptBox.LineHeightProperty);
                BindTemplate(content, ContentPresenter.TextTrimmingProperty, PromptBox.TextTrimmingProperty);
                BindTemplate(content, ContentPresenter.TextWrappingProperty, PromptBox.TextWrappingProperty);
                BindTemplate(content, ContentPresenter.TextAlignmentProperty, PromptBox.TextAlignmentProperty);
                BindTemplate(content, ContentPresenter.ContentTemplateProperty, ContentControl.ContentTemplateProperty);
                // With Content null the presenter is hidden, and ContentMargin adds no space below
                // the title.
                BindTemplate(content, Visual.IsVisibleProperty, ContentControl.ContentProperty, ObjectConverters.IsNotNull);
                ((ISupportInitialize)content).EndInit();
                ((ISupportInitialize)textStack).EndInit();
                ((ISupportInitialize)textGrid).EndInit();
                ((ISupportInitialize)headerGrid).EndInit();

                // Button area
                Grid buttonAreaGrid = new Grid();
                ((ISupportInitialize)buttonAreaGrid).BeginInit();
                bodyGrid.Children.Add(buttonAreaGrid);
                // Row 1 is the Auto row declared above, so the button area always sits below the
                // header.
                buttonAreaGrid.SetValue(Grid.RowProperty, 1, BindingPriority.Template);
                BindTemplate(buttonAreaGrid, Layoutable.MarginProperty, PromptBox.ButtonAreaMarginProperty);
                // The check box goes in the Auto column at the left. The buttons go in the star
                // column and are pushed to its right edge by buttonsGrid's
                // HorizontalAlignment.Right.
                AddColumn(buttonAreaGrid, new GridLength(0, GridUnitType.Auto));
                AddColumn(buttonAreaGrid, new GridLength(1, GridUnitType.Star));

                Sytazo.GurnetUi.Controls.CheckBox extensionConfigCheckBox = new Sytazo.GurnetUi.Controls.CheckBox();
                ((ISupportInitialize)extensionConfigCheckBox).BeginInit();
                buttonAreaGrid.Children.Add(extensionConfigCheckBox);
                // The name is set on the element and registered under the same string in the
                // context's name scope. A change to one string must be made to the other, and to
                // whatever looks the part up.
                extensionConfigCheckBox.Name = "PART_ExtensionConfigCheckBox";
                context.AvaloniaNameScope.Register("PART_ExtensionConfigCheckBox", extensionConfigCheckBox);
                extensionConfigCheckBox.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
                extensionConfigCheckBox.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left, BindingPriority.Template);
                BindTemplate(extensionConfigCheckBox, ContentControl.ContentProperty, PromptBox.ExtensionConfigTextProperty);
                BindTemplate(extensionConfigCheckBox, Visual.IsVisibleProperty, PromptBox.IsExtensionConfigCheckBoxVisibleProperty);
                // This is a full Binding to the templated parent rather than a BindTemplate call,
                // because it needs TwoWay mode. Ticking the box writes IsChecked back to the
                // PromptBox's IsExtensionConfigCheckBoxChecked property. BindTemplate sets no
                // mode.
                AvaloniaObjectExtensions.Bind(
                    extensionConfigCheckBox,
                    ToggleButton.IsCheckedProperty,
                    new Binding("IsExtensionConfigCheckBoxChecked")
                    {
                        RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                        Mode = BindingMode.TwoWay,
                    },
                    null);
                ((ISupportInitialize)extensionConfigCheckBox).EndInit();

                Grid buttonsGrid = new Grid();
                ((ISupportInitialize)buttonsGrid).BeginInit();
                buttonAreaGrid.Children.Add(buttonsGrid);
                buttonsGrid.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
                buttonsGrid.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Right, BindingPriority.Template);
                // The three Auto columns hold the two buttons and the spacer. The spacer is fixed
                // in column 1, and each button's column comes from a converter.
                AddColumn(buttonsGrid, new GridLength(0, GridUnitType.Auto));
                AddColumn(buttonsGrid, new GridLength(0, GridUnitType.Auto));
                AddColumn(buttonsGrid, new GridLength(0, GridUnitType.Auto));

                Sytazo.GurnetUi.Controls.Button primaryButton = new Sytazo.GurnetUi.Controls.Button();
                ((ISupportInitialize)primaryButton).BeginInit();
                buttonsGrid.Children.Add(primaryButton);
                primaryButton.Name = "PART_PrimaryButton";
                context.AvaloniaNameScope.Register("PART_PrimaryButton", primaryButton);
                // Both buttons share the Styled_PromptBox_Button class, so a style can target the
                // pair, and each also gets its own class for styles aimed at that button alone.
                primaryButton.Classes.Add("Styled_PromptBox_Button");
                primaryButton.Classes.Add("Styled_PromptBox_PrimaryButton");
                BindTemplate(primaryButton, ContentControl.ContentProperty, PromptBox.PrimaryButtonTextProperty);
                // IsDefault and IsCancel are bound separately for the primary, secondary and close
                // buttons, so the PromptBox decides which button answers Enter and which answers
                // Escape.
                BindTemplate(primaryButton, Button.IsDefaultProperty, PromptBox.IsPrimaryButtonDefaultProperty);
                BindTemplate(primaryButton, Button.IsCancelProperty, PromptBox.IsPrimaryButtonCancelProperty);
                // Grid.Column is taken from Layout through the PromptBoxLayout converter. Each
                // button passes its own parameter, so the same Layout value can give the primary
                // and secondary buttons different columns.
                BindTemplate(primaryButton, Grid.ColumnProperty, PromptBox.LayoutProperty,
                    Sytazo.GurnetUi.Converters.ControlConverters.PromptBoxLayout,
                    Sytazo.GurnetUi.Converters.PromptBoxLayoutConverter.PrimaryButtonColumnParameter);
                ((ISupportInitialize)primaryButton).EndInit();

                // The spacer's width is SpaceBetweenButtons, and it always occupies the middle
                // column.
                Border buttonSpacer = new Border();
                ((ISupportInitialize)buttonSpacer).BeginInit();
                buttonsGrid.Children.Add(buttonSpacer);
                buttonSpacer.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
                BindTemplate(buttonSpacer, Layoutable.WidthProperty, PromptBox.SpaceBetweenButtonsProperty);
                // The spacer uses the same Layout and PromptBoxLayoutToVisibility pair as the
                // secondary button's visibility. The two therefore show or hide together, and no
                // spacing is left behind a hidden button.
                BindTemplate(buttonSpacer, Visual.IsVisibleProperty, PromptBox.LayoutProperty,
                    Sytazo.GurnetUi.Converters.ControlConverters.PromptBoxLayoutToVisibility);
                ((ISupportInitialize)buttonSpacer).EndInit();

                Sytazo.GurnetUi.Controls.Button secondaryButton = new Sytazo.GurnetUi.Controls.Button();
                ((ISupportInitialize)secondaryButton).BeginInit();
                buttonsGrid.Children.Add(secondaryButton);
                secondaryButton.Name = "PART_SecondaryButton";
                context.AvaloniaNameScope.Register("PART_SecondaryButton", secondaryButton);
                secondaryButton.Classes.Add("Styled_PromptBox_Button");
                secondaryButton.Classes.Add("Styled_PromptBox_SecondaryButton");
                BindTemplate(secondaryButton, ContentControl.ContentProperty, PromptBox.SecondaryButtonTextProperty);
                BindTemplate(secondaryButton, Button.IsCancelProperty, PromptBox.IsSecondaryButtonCancelProperty);
                BindTemplate(secondaryButton, Button.IsDefaultProperty, PromptBox.IsSecondaryButtonDefaultProperty);
                // The same converter as the primary button's column, fed the secondary button's
                // parameter.
                BindTemplate(secondaryButton, Grid.ColumnProperty, PromptBox.LayoutProperty,
                    Sytazo.GurnetUi.Converters.ControlConverters.PromptBoxLayout,
                    Sytazo.GurnetUi.Converters.PromptBoxLayoutConverter.SecondaryButtonColumnParameter);
                BindTemplate(secondaryButton, Visual.IsVisibleProperty, PromptBox.LayoutProperty,
                    Sytazo.GurnetUi.Converters.ControlConverters.PromptBoxLayoutToVisibility);
                ((ISupportInitialize)secondaryButton).EndInit();
                ((ISupportInitialize)buttonsGrid).EndInit();
                ((ISupportInitialize)buttonAreaGrid).EndInit();
                ((ISupportInitialize)bodyGrid).EndInit();

                // Close button in the top right corner
                Sytazo.GurnetUi.Controls.IconButton closeButton = new Sytazo.GurnetUi.Controls.IconButton();
                ((ISupportInitialize)closeButton).BeginInit();
                // The close button is added to rootGrid, not bodyGrid. Padding therefore does not
                // move it, and CloseButtonMargin alone sets its offset from the corner.
                rootGrid.Children.Add(closeButton);
                closeButton.Name = "PART_CloseButton";
                context.AvaloniaNameScope.Register("PART_CloseButton", closeButton);
                closeButton.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Top, BindingPriority.Template);
                closeButton.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Right, BindingPriority.Template);
                BindTemplate(closeButton, Layoutable.MarginProperty, PromptBox.CloseButtonMarginProperty);
                BindTemplate(closeButton, Button.IsDefaultProperty, PromptBox.IsCloseButtonDefaultProperty);
                BindTemplate(closeButton, Button.IsCancelProperty, PromptBox.IsCloseButtonCancelProperty);
                // Visibility is a plain pass-through of IsCloseButtonVisible, with no converter.
                BindTemplate(closeButton, Visual.IsVisibleProperty, PromptBox.IsCloseButtonVisibleProperty);
                ((ISupportInitialize)closeButton).EndInit();
                ((ISupportInitialize)rootGrid).EndInit();
                ((ISupportInitialize)root).EndInit();
                // Returned only after every EndInit has run, innermost first, so the whole tree is
                // complete when the caller receives it.
                return root;

                // Adds a column whose width is set at Template priority. It is used for the header
                // grid, the button area and the buttons grid.
                void AddColumn(Grid grid, GridLength width)
                {
                    ColumnDefinition column = new ColumnDefinition();
                    column.SetValue(ColumnDefinition.WidthProperty, width, BindingPriority.Template);
                    grid.ColumnDefinitions.Add(column);
                }

                // Makes a TemplateBinding to the source property of the templated control, with an
                // optional converter and converter parameter. When both are left null, the source
                // value passes to the target unchanged.
                void BindTemplate(AvaloniaObject target, AvaloniaProperty property, AvaloniaProperty source, IValueConverter converter = null, object converterParameter = null)
                {
                    TemplateBinding binding = new TemplateBinding(source)
                    {
                        Converter = converter,
                        ConverterParameter = converterParameter,
                    };
                    // The object produced by ProvideValue is bound to the target property with a
                    // null anchor, the same form used for the two-way check box binding.
                    AvaloniaObjectExtensions.Bind(target, property, binding.ProvideValue(), null);
                }
            }
        }
    }
}
