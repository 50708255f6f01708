/*
 * Code-behind for a two-button dialog. The constructor fills in the title, the message and both
 * button labels. Each button click records a Result and then raises Close. Callers subscribe to
 * Close and read Result when it fires.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Lsj.Util.Win32;
using System;

namespace JalviRa.UI.Settings.Views.Dialogs;

public partial class InfoDialog : UserControl, ISettingsDialog
{
    /// <summary>
    /// Exists only for the designer. Marking it obsolete as an error stops code from calling it.
    /// </summary>
    [Obsolete("Just for designer", true)]
    public InfoDialog() : this("title", "content", "primary", "secondary") { }


    public InfoDialog(string title, string content, string primaryButtonContent, string secondaryButtonContent)
    {
        // Must run first so that the named controls exist before their text and content are set.
        InitializeComponent();
        TitleTextBlock.Text = title;
        ContentTextBlock.Text = content;
        PrimaryButton.Content = primaryButtonContent;
        SecondaryButton.Content = secondaryButtonContent;
    }

    public event EventHandler? Close;
    /// <summary>
    /// True after the primary button, false after the secondary button, and null until either is
    /// clicked.
    /// </summary>
    public bool? Result { get; private set; }

    private void PrimaryButton_Click(object? sender, RoutedEventArgs e)
    {
        Result = true;
        // Result is assigned before Close is raised so that handlers already see the choice.
        Close?.Invoke(this, EventArgs.Empty);
    }

    private void SecondaryButton_Click(object? sender, RoutedEventArgs e)
    {
        Result = false;
        Close?.Invoke(this, EventArgs.Empty);
    }
}
