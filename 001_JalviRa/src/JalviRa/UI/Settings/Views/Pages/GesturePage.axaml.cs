using Avalonia.Controls;

namespace JalviRa.UI.Settings.Views.Pages;

public partial class GesturePage : UserControl
{
    public GesturePage()
    {
        InitializeComponent();
    }
}
