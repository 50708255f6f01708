/*
 * Builds one mini-app tile for the sidebar settings page entirely in code, binding each part to
 * the tile's data context through the properties IsEnabled, Enable, Info, Name and PlatformId. The
 * tile's root grid stacks an add button holding an icon, a title and a corner "+" badge, plus two
 * platform tip buttons drawn on top of it. The add button is enabled only while the item's
 * IsEnabled is false, and its local styles grey the icon and text and hide the badge once the item
 * is enabled. Each tip button's visibility follows PlatformId through a converter looked up in
 * resources.
 */
using System;
using System.Threading;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Avalonia.Threading;
using Sytazo.GurnetUi.Controls;
using JalviRa.UI.Controls;
using JalviRa.Utils.Converters;
using Window = Avalonia.Controls.Window;
using Button = Avalonia.Controls.Button;
using Path = Avalonia.Controls.Shapes.Path;

namespace JalviRa.UI.Settings.Views.Pages;

/// <summary>
/// 侧边栏设置视图
/// </summary>
public partial class SideBarPage : UserControl, IDisposable
{
    /// <summary>
    /// Runs on the finalizer thread, so Dispose can be reached off the UI thread when the page is
    /// collected.
    /// </summary>
    ~SideBarPage()
    {
        Dispose();
    }

    private CancellationTokenSource? TokenSource { get; set; }

    private Control BuildMiniAppItem()
    {
        var root = new Grid();

        var addButton = new CustomButton
        {
            ClipToBounds = false,
            CornerRadius = new CornerRadius(8),
            Width = 72,
            Height = 64,
        };
        root.Children.Add(addButton);
        // The "!" negates IsEnabled, so the button becomes :disabled once the item is enabled, and
        // the :disabled style below hides the badge.
        addButton.Bind(InputElement.IsEnabledProperty, new Binding("!IsEnabled"));
        // Adds the IsMiniAppEnabled class while the bound IsEnabled is true and removes it when
        // false.
        addButton.BindClass("IsMiniAppEnabled", new Binding("IsEnabled"), null!);
        // Direct and Bubble routing lets the handler fire for a Click raised on this button
        // itself.
        addButton.AddHandler(Button.ClickEvent, AddMiniAppButton_OnClick, RoutingStrategies.Direct | RoutingStrategies.Bubble);
        // Clicking both invokes AddMiniAppButton_OnClick and executes the bound Enable command.
        addButton.Bind(Button.CommandProperty, new Binding("Enable"));

        // The styles live on this button, so they affect only this tile. The base state uses a
        // light background, a dark icon and text, and a visible badge. Hover and press darken the
        // background, and :disabled greys the icon and text and hides the badge.
        addButton.Styles.Add(new Style(x => x.OfType<CustomButton>())
        {
            Setters =
            {
                new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0xFFF3F5F7)),
            },
            Children =
            {
                new Style(x => x.Nesting().Descendant().OfType<SolidColorImageControl>())
                {
                    Setters = { new Setter(SolidColorImageControl.BrushProperty, new ImmutableSolidColorBrush(0xFF1C1D1E)) },
                },
                new Style(x => x.Nesting().Descendant().OfType<TextBlock>())
                {
                    Setters = { new Setter(TextBlock.ForegroundProperty, new ImmutableSolidColorBrush(0xFF1C1D1E)) },
                },
                new Style(x => x.Nesting().Descendant().OfType<Border>().Name("AddTipBorder"))
                {
                    Setters = { new Setter(Visual.IsVisibleProperty, true) },
                },
                new Style(x => Selectors.Or(x.Nesting().Class(":pressed"), x.Nesting().Class(":pointerover")))
                {
                    Setters = { new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0xFFE9EBED)) },
                },
                new Style(x => x.Nesting().Class(":disabled"))
                {
                    Setters = { new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0xFFF3F5F7)) },
                    Children =
                    {
                        new Style(x => x.Nesting().Descendant().OfType<SolidColorImageControl>())
                        {
                            Setters = { new Setter(SolidColorImageControl.BrushProperty, new ImmutableSolidColorBrush(0xFFAFB3B6)) },
                        },
                        new Style(x => x.Nesting().Descendant().OfType<TextBlock>())
                        {
                            Setters = { new Setter(TextBlock.ForegroundProperty, new ImmutableSolidColorBrush(0xFFAFB3B6)) },
                        },
                        new Style(x => x.Nesting().Descendant().OfType<Border>().Name("AddTipBorder"))
                        {
                            Setters = { new Setter(Visual.IsVisibleProperty, false) },
                        },
                    },
                },
            },
        });

        // A grid is used so the stack panel and the badge border share one cell, and the badge
        // overlays the tile's top-right corner.
        var contentGrid = new Grid();
        addButton.Content = contentGrid;

        var stackPanel = new StackPanel
        {
            Spacing = 4,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
        };
        contentGrid.Children.Add(stackPanel);

        var icon = new SolidColorImageControl
        {
            Width = 24,
            Height = 24,
            Stretch = Stretch.Uniform,
        };
        stackPanel.Children.Add(icon);
        // The icon image comes from the Info object through MiniAppInfoToIconConverter.
        icon.Bind(SolidColorImageControl.SourceProperty, new Binding("Info") { Converter = MiniAppInfoToIconConverter.Instance });

        var title = new TextBlock();
        stackPanel.Children.Add(title);
        title.Bind(TextBlock.TextProperty, new Binding("Name"));
        title.FontSize = 12;

        // The transparent background makes the padded area hit-testable. Padding 8 and Margin -8
        // cancel out in layout, so the clickable area grows by 8 on every side without moving the
        // badge.
        var addTipBorder = new Border
        {
            Name = "AddTipBorder",
            ClipToBounds = false,
            UseLayoutRounding = false,
            Background = new ImmutableSolidColorBrush(0x00FFFFFF),
            Padding = new Thickness(8),
            Margin = new Thickness(-8),
            HorizontalAlignment = HorizontalAlignment.Right,
            VerticalAlignment = VerticalAlignment.Top,
        };
        contentGrid.Children.Add(addTipBorder);

        // A -4 top and right margin pushes the badge 4 px past the tile corner. This is visible
        // only because clipping is turned off on the button and the border.
        var addTipGrid = new Grid
        {
            Margin = new Thickness(0, -4, -4, 0),
        };
        addTipBorder.Child = addTipGrid;

        // The first layer is a 16×16 shadow circle (radius 8 on a 16-px box), drawn under the blue
        // ellipse of the same size.
        addTipGrid.Children.Add(new Border
        {
            CornerRadius = new CornerRadius(8),
            Height = 16,
            Width = 16,
            BoxShadow = BoxShadows.Parse("0 2.67 2.67 #521C1D1E"),
        });
        addTipGrid.Children.Add(new Ellipse
        {
            Width = 16,
            Height = 16,
            Fill = new ImmutableSolidColorBrush(0xFF1D70F2),
        });
        // The plus sign is two 6.67-long strokes that cross at 3.33, the midpoint of each, and it
        // is centred on the circle.
        addTipGrid.Children.Add(new Path
        {
            Data = Geometry.Parse("M0,3.33L6.67,3.33M3.33,0L3.33,6.67"),
            Stroke = new ImmutableSolidColorBrush(0xFFFFFFFF),
            StrokeThickness = 1.33,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
        });

        // Both tips are added to every tile; only the one whose converter matches PlatformId is
        // visible.
        root.Children.Add(CreatePlatformTipButton("Image.AndroidTip", "ZeroToTrueConverter", "仅安卓通道可用"));
        // Both tip buttons are added after the add button, so they render above it and take
        // pointer input first at the top-left.
        root.Children.Add(CreatePlatformTipButton("Image.PcTip", "OneToTrueConverter", "仅PC通道可用"));

        return root;
    }

    /// <summary>
    /// The image and converter are resolved from resources by key, so the keys must exist on this
    /// control or an ancestor. If the converter key is missing, the "as" cast yields null and the
    /// binding passes PlatformId straight to IsVisible.
    /// </summary>
    private ImageButton CreatePlatformTipButton(string imageKey, string converterKey, string tip)
    {
        var tipButton = new ImageButton();
        // The image is looked up once at build time, so later resource changes are not picked up.
        tipButton.SetValue(ImageButton.ImageSourceProperty, this.FindResource(imageKey));
        tipButton.Layout = ImageButtonLayout.ImageOnly;
        tipButton.Bind(Visual.IsVisibleProperty, new Binding("PlatformId")
        {
            Converter = this.FindResource(converterKey) as IValueConverter,
        });
        tipButton.HorizontalAlignment = HorizontalAlignment.Left;
        tipButton.VerticalAlignment = VerticalAlignment.Top;
        // Stretch.None draws the tip image at its natural size.
        tipButton.ImageStretch = Stretch.None;
        // A fully transparent background keeps the whole button area clickable while showing only
        // the image.
        tipButton.Background = new ImmutableSolidColorBrush(0x00FFFFFF);
        // Clicking the tip button opens this flyout to its left, shifted 6 px down, showing the
        // tip text.
        tipButton.Flyout = new Flyout
        {
            Placement = PlacementMode.Left,
            VerticalOffset = 6,
            Content = tip,
        };
        return tipButton;
    }
}
