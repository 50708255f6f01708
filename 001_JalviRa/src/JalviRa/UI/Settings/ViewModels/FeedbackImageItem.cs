/*
 * Holds one attached image's file path and notifies bindings whenever the path changes.
 */
using ReactiveUI;

namespace JalviRa.UI.Settings.ViewModels;
public class FeedbackImageItem : ReactiveObject
{
    private string _filePath = string.Empty;

    public string FilePath
    {
        get => _filePath;
        set => this.RaiseAndSetIfChanged(ref _filePath, value);
    }
}
