/*
 * Avalonia user control for debugging, whose click handler takes the window manager from the
 * current dependency-injection container and shows a fixed blue test toast.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.UI.Utils;

namespace JalviRa.UI.Debugging;

public partial class DebugView : UserControl
{

    public DebugView()
    {
        InitializeComponent();
    }

    void ShowDebugToolsSwitch_OnClick(object sender, RoutedEventArgs e)
    {
        // The screen is looked up from this control, so the toast targets the screen hosting this
        // view.
        ServiceExtensions.EnsureGet<IWindowManager>(Sytazo.AppHosting.Extensions.DependencyInjection.Container.Current)
            .ShowToastWindow("这是一个测试的Toast弹窗", TipColor.Blue, ScreenExtensions.SafeGetScreen(this));
    }
}
