/*
 * Dialog that collects a password: Connect copies the entered text into Result and raises Close,
 * while Cancel raises Close without touching Result.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;

namespace JalviRa.UI.Settings.Views.Dialogs;

public partial class WifiConnectDialog : UserControl, ISettingsDialog
{
    public WifiConnectDialog()
    {
        InitializeComponent();
    }

    public event EventHandler? Close;

    private void CancelButton_OnClick(object? sender, RoutedEventArgs e)
    {
        Close?.Invoke(this, EventArgs.Empty);
    }

    private void ConnectButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // Result is set before Close fires, so Close handlers can read it.
        Result = PasswordBox.Text;
        Close?.Invoke(this, EventArgs.Empty);
    }

    public string? Result { get; private set; }
}
