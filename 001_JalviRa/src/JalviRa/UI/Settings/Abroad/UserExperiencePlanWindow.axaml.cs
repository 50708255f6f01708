/*
 * Shows a dialog that asks the user either to join or to leave the user experience plan, chosen by
 * the flag given to the constructor, which picks the title and both button labels. Confirming
 * records IsConfirmed and calls the helper to open or close the plan to match that mode, while
 * cancelling a join prompt also closes the plan. Every button closes the window.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using JalviRa.Localizations;
using JalviRa.UI.Utils;

namespace JalviRa.UI.Settings.Abroad;

public partial class UserExperiencePlanWindow : Window
{
    private readonly bool _isQuitting;

    /// <summary>
    /// Using this constructor from code is a compile error, and it always shows the join texts
    /// because _isQuitting stays false.
    /// </summary>
    [Obsolete("Designer only", true)]
    public UserExperiencePlanWindow()
    {
        InitializeComponent();

        TitleTextBlock.Text = Lang.Current.Settings.About.JoinUserExperiencePlan.Title;
        CancelButton.Content = Lang.Current.Settings.About.JoinUserExperiencePlan.Reject;
        ConfirmButton.Content = Lang.Current.Settings.About.JoinUserExperiencePlan.Accept;
    }

    /// <summary>
    /// 实例化加入窗体
    /// </summary>
    /// <param name="isQuitting">是否为退出窗体</param>
    public UserExperiencePlanWindow(bool isQuitting)
    {
        _isQuitting = isQuitting;

        InitializeComponent();

        TitleTextBlock.Text = isQuitting ? Lang.Current.Settings.About.ExitUserExperiencePlan.Title : Lang.Current.Settings.About.JoinUserExperiencePlan.Title;
        CancelButton.Content = isQuitting ? Lang.Current.Settings.About.ExitUserExperiencePlan.Cancel : Lang.Current.Settings.About.JoinUserExperiencePlan.Reject;
        ConfirmButton.Content = isQuitting ? Lang.Current.Settings.About.ExitUserExperiencePlan.Quit : Lang.Current.Settings.About.JoinUserExperiencePlan.Accept;
    }

    /// <summary>
    /// 是否确认加入\\退出计划
    /// </summary>
    public bool IsConfirmed { get; private set; }

    /// <summary>
    /// Closes without touching the plan or IsConfirmed.
    /// </summary>
    private void Button_OnClick(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private void CancelButton_OnClick(object sender, RoutedEventArgs e)
    {
        // Rejecting a join prompt closes the plan; cancelling a leave prompt changes nothing.
        if (!_isQuitting)
        {
            UserExperiencePlanHelper.CloseUserExperiencePlan();
        }


        Close();
    }

    private void ConfirmButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // Stays false when the window is closed by any other button.
        IsConfirmed = true;

        if (_isQuitting)
        {
            UserExperiencePlanHelper.CloseUserExperiencePlan();
        }
        else
        {
            UserExperiencePlanHelper.OpenUserExperiencePlan();
        }

        Close(); //关闭窗口
    }
}
