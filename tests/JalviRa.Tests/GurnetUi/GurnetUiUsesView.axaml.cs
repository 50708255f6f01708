/*
 * Code-behind that loads the view's XAML for the theme tests.
 */
using Avalonia.Controls;

namespace JalviRa.Tests.GurnetUi;

public partial class GurnetUiUsesView : UserControl
{
    public GurnetUiUsesView() => InitializeComponent();
}
