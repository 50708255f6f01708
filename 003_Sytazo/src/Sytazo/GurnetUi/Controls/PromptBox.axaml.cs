/*
 * Registers styled properties on PromptBox for the title's font size, weight and spacing and for
 * the margins around the content, icon, button area and close button, each with a default that
 * styles or setters can override.
 */
using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;

namespace Sytazo.GurnetUi.Controls;

public partial class PromptBox
{
    public static readonly StyledProperty<double> TitleFontSizeProperty = AvaloniaProperty.Register<PromptBox, double>(
        "TitleFontSize", 14);
    /// <summary>
    /// Thickness takes left, top, right, bottom, so this default leaves 12 units below the title
    /// only.
    /// </summary>
    public static readonly StyledProperty<Thickness> TitleMarginProperty = AvaloniaProperty.Register<PromptBox, Thickness>(
        "TitleMargin", new Thickness(0, 0, 0, 12));
    public static readonly StyledProperty<FontWeight> TitleFontWeightProperty = AvaloniaProperty.Register<PromptBox, FontWeight>(
        "TitleFontWeight", FontWeight.Bold);
    /// <summary>
    /// Uses the same 12-unit bottom gap as the title.
    /// </summary>
    public static readonly StyledProperty<Thickness> ContentMarginProperty = AvaloniaProperty.Register<PromptBox, Thickness>(
        "ContentMargin", new Thickness(0, 0, 0, 12));
    /// <summary>
    /// The default puts 2 units left of the icon and 8 to its right.
    /// </summary>
    public static readonly StyledProperty<Thickness> IconMarginProperty = AvaloniaProperty.Register<PromptBox, Thickness>(
        "IconMargin", new Thickness(2, 0, 8, 0));
    /// <summary>
    /// The default adds 6 units above the button area.
    /// </summary>
    public static readonly StyledProperty<Thickness> ButtonAreaMarginProperty = AvaloniaProperty.Register<PromptBox, Thickness>(
        "ButtonAreaMargin", new Thickness(0, 6, 0, 0));
    /// <summary>
    /// The default is zero on every side.
    /// </summary>
    public static readonly StyledProperty<Thickness> CloseButtonMarginProperty = AvaloniaProperty.Register<PromptBox, Thickness>(
        "CloseButtonMargin", new Thickness(0, 0, 0, 0));
}
