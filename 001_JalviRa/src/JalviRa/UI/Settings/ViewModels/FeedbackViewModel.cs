/*
 * Holds the feedback form's state: the message text, a phone field, whether to attach a log, and a
 * live list of image items. Each scalar setter notifies bindings only when the new value differs
 * from the old one.
 */
using JalviRa.Framework.Mvvm;
using ReactiveUI;

namespace JalviRa.UI.Settings.ViewModels;

public class FeedbackViewModel : ReactiveObject
{
    private string _feedbackContent = string.Empty;

    public string FeedbackContent
    {
        get => _feedbackContent;
        set => this.RaiseAndSetIfChanged(ref _feedbackContent, value);
    }

    private string _phone = string.Empty;

    public string Phone
    {
        get => _phone;
        set => this.RaiseAndSetIfChanged(ref _phone, value);
    }

    private bool _includeLog;

    public bool IncludeLog
    {
        get => _includeLog;
        set => this.RaiseAndSetIfChanged(ref _includeLog, value);
    }

    public ObservableCollection<FeedbackImageItem> FeedbackImages { get; } = [];
}
