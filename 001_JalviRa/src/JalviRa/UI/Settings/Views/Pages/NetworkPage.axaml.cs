using Avalonia.Controls;
using JalviRa.UI.Settings.ViewModels;

namespace JalviRa.UI.Settings.Views.Pages;

/// <summary>
/// 网络页面.
/// </summary>
public partial class NetworkPage : UserControl, IPageWithSwitchSensitive
{
    private NetworkSettingsViewModel ViewModel { get; }

    /// <summary>
    /// 初始化 <see cref="NetworkPage"/> 类的新实例.
    /// </summary>
    public NetworkPage()
    {
        ViewModel = new NetworkSettingsViewModel();
        // The XAML compiles its bindings against NetworkSettingsViewModel, so DataContext must
        // stay that type.
        DataContext = ViewModel;
        InitializeComponent();
    }

    /// <summary>
    /// 页面被导航到时调用.
    /// </summary>
    public void OnEnter()
    {
        // One view model instance serves every enter and leave of this page.
        ViewModel.OnEnter();
    }

    /// <summary>
    /// 页面离开时调用.
    /// </summary>
    public void OnLeave()
    {
        ViewModel.OnLeave();
    }
}
