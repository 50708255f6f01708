using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using JalviRa.UI.Settings.Abroad;

namespace JalviRa.Tests.Settings;

/// <summary>
/// The overseas user-experience plan: confirming its dialog joins the plan, or leaves it.
/// </summary>
public class UserExperiencePlanTests
{
    [AvaloniaFact]
    public void ConfirmingTheDialogJoinsThePlanAndThenLeavesIt()
    {
        foreach (var isQuitting in new[] { false, true })
        {
            var window = new UserExperiencePlanWindow(isQuitting);
            window.Show();

            window.FindControl<Button>("ConfirmButton")!.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

            Assert.Equal((true, !isQuitting, false), (window.IsConfirmed, UserExperiencePlanHelper.IsEnabled, window.IsVisible));
        }
    }
}
