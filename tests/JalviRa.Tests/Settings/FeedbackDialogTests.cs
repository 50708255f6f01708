/*
 * A headless test drives the feedback dialog the way a user would, then reads what the feedback
 * host received through the proxy. The submit button starts disabled while the text is empty. It
 * becomes enabled once text and phone are set and queued UI work has run. A click then closes the
 * dialog after sending.
 */
using System.Text.Json.Nodes;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using Avalonia.Threading;
using JalviRa.Tests.Support;
using JalviRa.Tests.Web;
using JalviRa.UI.Settings.Views.Dialogs;
using static JalviRa.Tests.Settings.SettingsTestHelpers;

namespace JalviRa.Tests.Settings;

/// <summary>
/// Feedback from the dialog: what the form lets through, and what reaches the feedback service.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class FeedbackDialogTests(JalviRaFixture fixture)
{
    [AvaloniaFact]
    public async Task RefusesAnEmptyTextAndSubmitsAFilledOneThroughTheFeedbackService()
    {
        var dialog = new FeedbackDialog(false);
        var closed = false;
        dialog.Close += (_, _) => closed = true;
        var window = new Window { Content = dialog };
        window.Show();
        var submit = dialog.FindControl<Button>("SubmitButton")!;
        Assert.False(submit.IsEnabled);

        dialog.FindControl<TextBox>("FeedbackTextBox")!.Text = "The settings window opens on the wrong screen";
        dialog.ViewModel.Phone = "13900000000";
        // Runs the queued UI-thread jobs so the text and phone changes are applied before
        // IsEnabled is read.
        Dispatcher.UIThread.RunJobs();
        Assert.True(submit.IsEnabled);
        submit.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        // The dialog's Close event marks the end of submission, so the recorded requests are read
        // only after it fires.
        await WaitUntil(() => closed);

        var feedback = (await StandInControl.ReceivedAsync(fixture.Web.ProxyAddress, "feedback.contoso.example")).Last()!["body"]!;
        Assert.Equal("The settings window opens on the wrong screen", feedback["content"]!.GetValue<string>());
        Assert.Equal("13900000000", feedback["feedbackPersonPhone"]!.GetValue<string>());
        window.Close();
    }
}
