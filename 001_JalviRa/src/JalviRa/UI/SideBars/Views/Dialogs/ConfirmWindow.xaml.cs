/*
 * Window that hosts the confirm panel, sets its hint text and confirm-button label, then stores
 * the panel's answer and closes itself when either button is clicked.
 */
using System;
using System.ComponentModel;
using Avalonia.Controls;

namespace JalviRa.UI.SideBars.Views.Dialogs;

public partial class ConfirmWindow : Window
{
    /// <summary>
    /// Stays false if the window is closed without clicking either button.
    /// </summary>
    public bool IsConfirmed { get; private set; }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("For XAML runtime loader only", true)]
    public ConfirmWindow()
    {
    }

    public ConfirmWindow(
        string hint,
        string confirmContent,
        Window? owner = null,
        WindowStartupLocation windowStartupLocation = WindowStartupLocation.CenterScreen)
    {
        Owner = owner;
        WindowStartupLocation = windowStartupLocation;
        // Must run before the next lines, because the named child controls exist only after the
        // markup loads.
        InitializeComponent();
        ConfirmControl.HintTextBlock.Text = hint;
        ConfirmControl.ConfirmButton.Content = confirmContent;
    }

    private void ConfirmControl_OnConfirmed(object? sender, bool e)
    {
        IsConfirmed = e;
        Close();
    }
}
