/*
 * Runs the About page of the abroad settings window, whose root grid slides sideways between the
 * About pane and a user-experience-plan pane. Clicking the experience entry shifts the grid by
 * -724 and sets CanGoBack and PageTitle for that pane. The back button moves the grid back to 0
 * and restores the About title. The plan switch is checked on load from UserExperiencePlanHelper,
 * and it flips only after the user confirms in a child window.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Sytazo.Net.WebServices.EventReport.Models;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Foundation.FridayConfig;
using JalviRa.Localizations;
using JalviRa.UI.Utils;
using System;
using JalviRa.Utils;

namespace JalviRa.UI.Settings.Abroad.Pages;

public partial class AboutPage : UserControl
{
    /// <summary>
    /// 定义 <see cref="CanGoBack"/> 属性。
    /// </summary>
    public static readonly StyledProperty<bool> CanGoBackProperty =
        AvaloniaProperty.Register<AboutPage, bool>(nameof(CanGoBack));

    /// <summary>
    /// 定义 <see cref="PageTitle"/> 属性。
    /// </summary>
    public static readonly StyledProperty<string> PageTitleProperty =
        AvaloniaProperty.Register<AboutPage, string>(nameof(PageTitle), (string)Lang.Current.Settings.Menu.About);

    public AboutPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// 能否返回。
    /// </summary>
    public bool CanGoBack
    {
        get => GetValue(CanGoBackProperty);
        set => SetValue(CanGoBackProperty, value);
    }

    /// <summary>
    /// 页面标题。
    /// </summary>
    public string PageTitle
    {
        get => GetValue(PageTitleProperty);
        set => SetValue(PageTitleProperty, value);
    }

    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);
        // The switch is only ever set to checked here, so when the plan is off it keeps whatever
        // state the markup gives it.
        if (UserExperiencePlanHelper.IsEnabled)
        {
            UserExperiencePlanToggleSwitch.IsChecked = true;
        }
    }

    private void FeedbackGrid_OnPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        EventReportAction.ReportEvent("settings_about_feedback_click", new EventParamDictionary(0));
        Explorer.OpenLink("https://feedback.example/feedback?fbpid=FEEDBACK_PRODUCT_ID");
    }

    private void UserExperienceGrid_OnPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        EventReportAction.ReportEvent("settings_about_experience_click", new EventParamDictionary(0));
        // The back state, the title and the slide change together here, and BackButton_OnClick
        // reverses all three.
        CanGoBack = true;
        PageTitle = (string)Lang.Current.Settings.About.UserExperiencePlan;
        RootUniformGrid.StartTranslateX(TimeSpan.FromMilliseconds(300), -724);
    }

    private void BackButton_OnClick(object? sender, RoutedEventArgs e)
    {
        CanGoBack = false;
        PageTitle = (string)Lang.Current.Settings.Menu.About;
        RootUniformGrid.StartTranslateX(TimeSpan.FromMilliseconds(300), 0);
    }

    private void UserExperiencePlanTextBlock_OnPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        Explorer.OpenLink("https://agreement.example/agreement/user-experience-plan.html");
    }

    private async void UserExperiencePlanSwitch_OnPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        try
        {
            // If the page is hosted in any other top level, the click does nothing.
            if (TopLevel.GetTopLevel(this) is AbroadSettingWindow window)
            {
                // A null IsChecked counts as off. The state captured here is passed to the dialog
                // and later inverted, so a change made meanwhile is ignored.
                var currentState = UserExperiencePlanToggleSwitch.IsChecked ?? false;
                var userExperiencePlanWindow = new UserExperiencePlanWindow(currentState);

                // 显示另一个窗口，不失去焦点
                await window.ShowAnotherWindowWithoutDeactivated(userExperiencePlanWindow.ShowAsync(window));

                // 如果在子窗口中确认切换
                if (userExperiencePlanWindow.IsConfirmed)
                {
                    // The switch changes only through confirmation, and this handler writes
                    // nothing back to UserExperiencePlanHelper.
                    UserExperiencePlanToggleSwitch.IsChecked = !currentState;
                }
            }
        }
        catch (Exception exception)
        {
            // This is an async void handler, so failures are logged here rather than left to
            // escape unobserved.
            Log.Error($"{nameof(UserExperiencePlanSwitch_OnPointerReleased)} failed", exception);
        }
    }
}
