/*
 * Code-behind for a window whose two buttons both close it; the feedback button first passes a
 * fixed feedback page address to Explorer.OpenLink.
 */
using System;
using Avalonia.Controls;
using Avalonia.Interactivity;
using JalviRa.Utils;

namespace JalviRa.UI.Settings.Abroad.Activation;

/// <summary>
/// 激活窗口
/// </summary>
public partial class ActivationWindow : Window
{
    public ActivationWindow()
    {
        InitializeComponent();
    }

    private void CancelButton_OnClick(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private void FeedbackButton_OnClick(object sender, RoutedEventArgs e)
    {
        Explorer.OpenLink("https://feedback.example/feedback?fbpid=YOUR_FEEDBACK_PRODUCT_ID");
        // Closing comes after the link call, so the window is dismissed only once the page has
        // been requested.
        Close();
    }
}
