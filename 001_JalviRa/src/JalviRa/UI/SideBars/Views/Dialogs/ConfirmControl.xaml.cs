/*
 * Reusable confirm/cancel panel that reports the user's choice through a single event: true for
 * the confirm button, false for cancel.
 */
using System;
using Avalonia.Controls;
using Avalonia.Interactivity;

namespace JalviRa.UI.SideBars.Views.Dialogs;

public partial class ConfirmControl : UserControl
{
    public ConfirmControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Raised once per button click; if nothing has subscribed, clicking does nothing.
    /// </summary>
    public event EventHandler<bool>? Confirmed;

    private void CancelButton_OnClick(object? sender, RoutedEventArgs e)
    {
        Confirmed?.Invoke(this, false);
    }

    private void ConfirmButton_OnClick(object? sender, RoutedEventArgs e)
    {
        Confirmed?.Invoke(this, true);
    }
}
