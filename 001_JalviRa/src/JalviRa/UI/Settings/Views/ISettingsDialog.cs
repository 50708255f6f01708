/*
 * Lets callers subscribe to a settings dialog's nullable Close event.
 */
using System;

namespace JalviRa.UI.Settings.Views;

internal interface ISettingsDialog
{
    event EventHandler? Close;
}
