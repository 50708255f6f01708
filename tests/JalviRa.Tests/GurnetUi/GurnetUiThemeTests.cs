/*
 * Headless Avalonia tests that host a control in a real window and then walk its visual tree to
 * check the template parts the applied theme produced. Show puts the control in a new Window and
 * forces a layout pass, so templates exist before any lookup. Part finds a named descendant of a
 * given type, and Cell reads the grid row and row span a part was placed in. The first test checks
 * parts, brushes and checked-state behaviour on a sample view; the second checks where image and
 * content land for two layout values.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Path = Avalonia.Controls.Shapes.Path;
using Avalonia.Headless.XUnit;
using Avalonia.Media;
using Avalonia.VisualTree;
using Sytazo.GurnetUi.Controls;

namespace JalviRa.Tests.GurnetUi;

public class GurnetUiThemeTests
{
    /// <summary>
    /// With GurnetUiTheme applied as in 001's App.axaml, the 003 controls that 001's views use get their own control
    /// themes and template parts; unprefixed ShadowContainer is 003's, and unprefixed Button, CheckBox,
    /// RadioButton and ToggleButton are still Avalonia's.
    /// </summary>
    [AvaloniaFact]
    public void Controls_001_uses_get_their_themes_and_template_parts()
    {
        // The view has to be shown first, because template parts only appear in the visual tree
        // once the window applies templates during layout.
        var view = Show(new GurnetUiUsesView());

        var shadow = view.FindControl<ShadowContainer>("Shadow")!;
        Assert.NotNull(Part<Image>(shadow, "PART_ShadowImage").Source);
        Assert.Equal(new Thickness(23, 15, 23, 31), shadow.Padding);

        var imageButton = view.FindControl<ImageButton>("BlackBoardButton")!;
        Assert.NotNull(Part<Image>(imageButton, "PART_Image"));
        Assert.Equal(20, Part<ContentPresenter>(imageButton, "PART_Content").LineHeight);

        var windows = view.FindControl<ImageRadioButton>("WindowsDesktopRadioButton")!;
        var custom = view.FindControl<ImageRadioButton>("CustomDesktopRadioButton")!;
        Assert.NotNull(Part<Image>(custom, "PART_Image"));
        // The assertion that follows relies on the two buttons sharing a group, so checking one
        // unchecks the other.
        custom.IsChecked = true;
        Assert.False(windows.IsChecked);

        var checkBox = view.FindControl<Sytazo.GurnetUi.Controls.CheckBox>("SyncSystemWallpaperCheckBox")!;
        var tick = Part<Path>(checkBox, "PART_CheckedStateIcon");
        // The tick path is in the tree even while the box is unchecked, but it is hidden. Checking
        // the box must make it visible and give it geometry.
        Assert.False(tick.IsVisible);
        checkBox.IsChecked = true;
        Assert.True(tick.IsVisible);
        Assert.NotNull(tick.Data);
        Assert.Equal(Color.Parse("#FF1D70F2"), ((ISolidColorBrush)Part<Border>(checkBox, "PART_NormalStateIcon").Background!).Color);
        // Null is the indeterminate state. It shows a separate path, filled with the same colour
        // as the normal-state border.
        checkBox.IsChecked = null;
        Assert.Equal(Color.Parse("#FF1D70F2"), ((ISolidColorBrush)Part<Path>(checkBox, "PART_IndeterminateStateIcon").Fill!).Color);

        var okButton = view.FindControl<Sytazo.GurnetUi.Controls.Button>("OkButton")!;
        Assert.NotNull(Part<ContentPresenter>(okButton, "PART_Content"));
        Assert.Equal(Color.Parse("#FF00C881"), ((ISolidColorBrush)okButton.Background!).Color);

        // Comparing exact types rather than assignability proves these names resolve to the base
        // Avalonia controls and not to a subclass.
        Assert.Equal(typeof(Avalonia.Controls.Button), view.FindControl<Control>("PlainButton")!.GetType());
        Assert.Equal(typeof(Avalonia.Controls.CheckBox), view.FindControl<Control>("PlainCheckBox")!.GetType());
        Assert.Equal(typeof(Avalonia.Controls.RadioButton), view.FindControl<Control>("PlainRadioButton")!.GetType());
        Assert.Equal(typeof(Avalonia.Controls.Primitives.ToggleButton), view.FindControl<Control>("PlainToggleButton")!.GetType());
    }

    /// <summary>
    /// 001 writes the image button layouts by their short names (ImageTop, ImageOnly); the template must place image
    /// and content as for the long names: image over content, or image under the content in the same cells.
    /// </summary>
    [AvaloniaFact]
    public void Image_button_layout_aliases_place_image_and_content_as_their_long_names()
    {
        var top = Show(new ImageButton { Layout = ImageButtonLayout.ImageTop, Content = "Blackboard" });
        // (0, 1) means the image is alone in row 0 and the content is alone in row 1, which puts
        // the image above the content.
        Assert.Equal((0, 1), Cell(Part<Image>(top, "PART_Image")));
        Assert.Equal((1, 1), Cell(Part<ContentPresenter>(top, "PART_Content")));

        var only = Show(new ImageButton { Layout = ImageButtonLayout.ImageOnly, Content = "Tip" });
        // Both parts start at row 0 and span two rows, so image and content occupy the same cells.
        Assert.Equal((0, 2), Cell(Part<Image>(only, "PART_Image")));
        Assert.Equal((0, 2), Cell(Part<ContentPresenter>(only, "PART_Content")));
    }

    /// <summary>
    /// Grid.GetRowSpan returns 1 unless a span is set, so a part with no explicit span still yields
    /// (row, 1).
    /// </summary>
    private static (int Row, int RowSpan) Cell(Control part) => (Grid.GetRow(part), Grid.GetRowSpan(part));

    private static T Show<T>(T content) where T : Control
    {
        var window = new Window { Content = content };
        window.Show();
        // UpdateLayout runs measure and arrange synchronously, and that applies the templates Part
        // searches.
        window.UpdateLayout();
        return content;
    }

    private static T Part<T>(Control control, string name) where T : Control =>
        control.GetVisualDescendants().OfType<T>().First(part => part.Name == name);
}
