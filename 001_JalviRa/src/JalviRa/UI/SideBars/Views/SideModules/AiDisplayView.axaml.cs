/*
 * Code-behind for a sidebar panel that passes button and pointer events to an AiDisplayViewModel
 * and switches between the main grid and a logout confirmation grid.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Input;
using JalviRa.UI.SideBars.ViewModels;

namespace JalviRa.UI.SideBars.Views.SideModules;

public partial class AiDisplayView : UserControl
{
    public AiDisplayView()
    {
        InitializeComponent();
    }

    #region 相关事件

    /// <summary>
    /// The view model comes from the sender's DataContext, so the click does nothing if that
    /// context is not an AiDisplayViewModel.
    /// </summary>
    private void RefreshQrButton_OnClick(object sender, RoutedEventArgs e)
    {
        //判断DataContext是不是AiDisplayViewModel
        if (sender is Button { DataContext: AiDisplayViewModel viewModel })
        {
            viewModel.RefreshQrCode();
        }
    }

    private void EndButton_OnClicked(object sender, RoutedEventArgs e) => EnterLogoutView();

    private void CancelLogoutButton_OnClick(object? sender, RoutedEventArgs e) => ExitLogoutView();

    /// <summary>
    /// The confirmation grid is hidden before logout starts, so the main view returns even if the
    /// view model call fails.
    /// </summary>
    private void ConfirmLogoutButton_OnClick(object sender, RoutedEventArgs e)
    {
        ExitLogoutView();

        //判断DataContext是不是AiDisplayViewModel
        if (sender is Button { DataContext: AiDisplayViewModel viewModel })
        {
            viewModel.LogoutAndTryLogin();
        }
    }

    private void QrImageGrid_OnPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        //判断DataContext是不是AiDisplayViewModel
        if (sender is Grid { DataContext: AiDisplayViewModel viewModel })
        {
            viewModel.ShowExpandedQrCodeImage = true;
        }
    }

    #endregion

    #region 退出登录界面切换

    /// <summary>
    /// MainGrid is only faded, not hidden, while LogoutGrid also changes visibility; ExitLogoutView
    /// reverses all three settings.
    /// </summary>
    private void EnterLogoutView()
    {
        MainGrid.Opacity = 0;
        LogoutGrid.Opacity = 1;
        LogoutGrid.IsVisible = true;
    }

    private void ExitLogoutView()
    {
        MainGrid.Opacity = 1;
        LogoutGrid.Opacity = 0;
        LogoutGrid.IsVisible = false;
    }

    #endregion
}
