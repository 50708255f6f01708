/*
 * Drives two overseas settings views on the headless platform: the plan dialog's confirm button,
 * once for each value of its quitting flag, and the display mode page's float toggle inside a
 * plain window.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using Avalonia.Threading;
using JalviRa.Tests.Support;
using JalviRa.UI.Settings.Abroad;
using JalviRa.UI.Settings.Abroad.Pages;

namespace JalviRa.Tests.Settings;

/// <summary>
/// The overseas settings pages whose switches write the launcher's UCM values (Windows only).
/// </summary>
[Collection(JalviRaCollection.Name)]
public class AbroadSettingsTests
{
    [AvaloniaFact]
    public void ConfirmingThePlanDialogJoinsThePlanAndThenLeavesIt()
    {
        foreach (var isQuitting in new[] { false, true })
        {
            var window = new UserExperiencePlanWindow(isQuitting);
            window.Show();

            window.FindControl<Button>("ConfirmButton")!.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

            // One assert covers all three outcomes: confirmed is always true, the helper ends
            // enabled only when not quitting, and the dialog is no longer visible.
            Assert.Equal((true, !isQuitting, false), (window.IsConfirmed, UserExperiencePlanHelper.IsEnabled, window.IsVisible));
        }
    }

    [AvaloniaFact]
    public void TheFloatBallSwitchCanBeTurnedOn()
    {
        var page = new DisplayModePage();
        var window = new Window { Content = page };
        window.Show();
        // Runs the queued UI jobs so the page's pending work finishes before its toggle is looked
        // up by name.
        Dispatcher.UIThread.RunJobs();
        var floatBall = page.FindControl<ToggleSwitch>("FloatCompassToggleSwitch")!;

        floatBall.IsChecked = true;

        Assert.True(floatBall.IsChecked);
        window.Close();
    }
}
