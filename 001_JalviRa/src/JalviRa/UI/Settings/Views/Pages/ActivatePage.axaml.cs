/*
 * Switches the page between three subviews (activation list, in-progress activation and success),
 * keeping exactly one visible per transition and setting the hosting SettingsWindow's back button
 * to match. Leaving the page or going back cancels a visible activation and returns to the list.
 */
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using JalviRa.UI.Settings.ViewModels;

namespace JalviRa.UI.Settings.Views.Pages;

public partial class ActivatePage : UserControl, IPageWithSwitchSensitive,IPageWithGoBack
{
    public ActivatePage()
    {
        InitializeComponent();
    }

    public void GoToList()
    {
        // The back button is only updated when the page is hosted in a SettingsWindow; the
        // visibility changes below happen either way.
        if (TopLevel.GetTopLevel(this) is SettingsWindow settingsWindow)
        {
            settingsWindow.ViewModel.ShowBackButton = false;
        }

        ActivateListView.IsVisible = true;
        ActivatingView.IsVisible = false;
        ActivateSuccessView.IsVisible = false;
    }

    public void Activate(ActivateItem item)
    {
        if (TopLevel.GetTopLevel(this) is SettingsWindow settingsWindow)
        {
            settingsWindow.ViewModel.ShowBackButton = true;
        }

        // The item is assigned before StartActivate runs, so that call already sees the selected
        // item as its DataContext.
        ActivatingView.DataContext = item;
        ActivatingView.StartActivate();

        ActivateListView.IsVisible = false;
        ActivatingView.IsVisible = true;
        ActivateSuccessView.IsVisible = false;
    }

    public void OnActivateSuccess(ActivateItem item)
    {
        if (TopLevel.GetTopLevel(this) is SettingsWindow settingsWindow)
        {
            settingsWindow.ViewModel.ShowBackButton = true;
        }

        ActivateSuccessView.DataContext = item;
        ActivateListView.IsVisible = false;
        ActivatingView.IsVisible = false;
        ActivateSuccessView.IsVisible = true;
    }

    public void OnEnter()
    {
    }

    public void OnLeave()
    {
        // 当前是否已经输入激活码
        if (ActivatingView.IsVisible)
        {
            ActivatingView.CancelActivate();
        }
        GoToList();
    }

    public void GoBack()
    {
        // The activating view gets its own back handling first, then GoToHomeView cancels it if
        // still visible and shows the list.
        if (ActivatingView.IsVisible)
        {
            // 正在激活中返回激活码列表
            ActivatingView.OnGoBack();
        }

        GoToHomeView();
    }

    public void GoToHomeView()
    {
        // 重置激活码去列表页
        if (ActivatingView.IsVisible)
        {
            ActivatingView.CancelActivate();
        }
        GoToList();
    }
}
