/*
 * Hosts a feedback dialog with two modes: plain feedback, and a complaint mode that shows a tag
 * panel and a taller layout. The user writes text, attaches images through a file picker, and
 * optionally gives a phone number and log consent, all held by the view model. Submit passes these
 * values plus the chosen tag to the feedback service, shows a toast for success or failure, then
 * raises Close. A separate path replaces the form with a QR code carrying the product id and, in
 * complaint mode, the tag list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform.Storage;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using JalviRa.Apis.Services.Feedback;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.UI.Settings.ViewModels;
using JalviRa.UI.SideBars.Views.Dialogs;
using QRCoder;
using SixLabors.ImageSharp.Formats.Bmp;

namespace JalviRa.UI.Settings.Views.Dialogs;

public partial class FeedbackDialog : UserControl, ISettingsDialog
{
    /// <summary>
    /// Fixed at construction; decides whether a tag must be chosen before submitting and whether
    /// tags go into the QR code.
    /// </summary>
    private readonly bool _isComplaint;

    public FeedbackViewModel ViewModel { get; }

    /// <summary>
    /// The parameterless constructor opens the dialog in complaint mode.
    /// </summary>
    public FeedbackDialog() : this(true)
    {
    }

    public FeedbackDialog(bool isComplaint)
    {
        _isComplaint = isComplaint;
        ViewModel = new FeedbackViewModel();
        DataContext = ViewModel;
        InitializeComponent();
        // Plain-feedback mode keeps the layout's default height and title, with the tag panel
        // hidden.
        if (isComplaint)
        {
            RootBorder.Height = 546;
            Title.Text = "投诉举报";
            ComplaintPanel.IsVisible = true;
        }
    }

    public event EventHandler? Close;

    /// <summary>
    /// Replaces the image of the clicked item; cancelling the picker leaves the old path in place.
    /// </summary>
    private async void ImageEditBorder_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        if (e.InitialPressMouseButton == MouseButton.Left)
        {
            if (sender is Border { DataContext: FeedbackImageItem item })
            {
                var newFilePath = await SelectImage();
                if (newFilePath != null)
                {
                    item.FilePath = newFilePath;
                }
            }
        }
    }

    private void ImageDeleteBorder_PointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        if (e.InitialPressMouseButton == MouseButton.Left)
        {
            if (sender is Border { DataContext: FeedbackImageItem item })
            {
                ViewModel.FeedbackImages.Remove(item);
            }
        }
    }

    /// <summary>
    /// Returns a path only when exactly one file was picked and it maps to an existing local file;
    /// a missing top level, a cancelled picker or a non-local file all give null.
    /// </summary>
    private async Task<string?> SelectImage()
    {
        if (TopLevel.GetTopLevel(this)?.StorageProvider is { } storageProvider)
        {
            var files = await storageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
            {
                FileTypeFilter = new[]
                {
                    new FilePickerFileType("图片文件")
                        { Patterns = new[] { "*.jpg", "*.jpeg", "*.png" } }
                }
            });
            if (files.Count == 1)
            {
                var filePath = files[0].TryGetLocalPath();
                // File.Exists returns false for a null path, so this also covers files with no
                // local path.
                if (File.Exists(filePath))
                {
                    return filePath;
                }
            }
        }
        return null;
    }

    private async void AddImageButton_Click(object? sender, RoutedEventArgs e)
    {
        var filePath = await SelectImage();
        if (filePath != null)
        {
            var item = new FeedbackImageItem
            {
                FilePath = filePath
            };
            ViewModel.FeedbackImages.Add(item);
        }
    }

    private void CancelButton_Click(object? sender, RoutedEventArgs e)
    {
        Close?.Invoke(this, EventArgs.Empty);
    }

    private void CloseButton_Click(object? sender, RoutedEventArgs e)
    {
        Close?.Invoke(this, EventArgs.Empty);
    }

    private void MobileFeedbackButton_Click(object? sender, RoutedEventArgs e)
    {
        NormalView.IsVisible = false;
        QrCodeView.IsVisible = true;
        RootBorder.Height = 350;
        var url = "https://service.feedback.example/feedback?productId=" + FeedbackService.GetProductId() + "&version=2.3";
        if (_isComplaint)
        {
            url += "&tags=" + GetFeedbackTags();
        }
        var qrGenerator = new QRCodeGenerator();
        var qrCodeData = qrGenerator.CreateQrCode(url, QRCodeGenerator.ECCLevel.M);
        using var ms = new MemoryStream();
        // Sets pixels per module so the image comes out near 200 pixels wide, e.g. a 40-module
        // matrix gives round(200/40)=5 pixels per module, a 200-pixel image.
        new QRCode(qrCodeData).GetGraphic((int)Math.Round(200 / (double)qrCodeData.ModuleMatrix.Count)).Save(ms, new BmpEncoder());
        // The stream must be rewound after writing, or the bitmap would read from its end.
        ms.Seek(0L, SeekOrigin.Begin);
        QrCodeImage.Source = new Bitmap(ms);
    }

    private string GetFeedbackTags()
    {
        // Joins the content of every radio button in the panel, selected or not.
        return string.Join(',', ComplaintPanel.Children.OfType<RadioButton>().Select(x => x.Content));
    }

    private RadioButton? GetSelectedTagRadioButton()
    {
        return ComplaintPanel.Children.OfType<RadioButton>().FirstOrDefault(x => x.IsChecked == true);
    }

    private void ComplaintRadioButton_IsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        UpdateSubmitButtonIsEnabled();
    }

    private void FeedbackTextBox_TextChanged(object? sender, TextChangedEventArgs e)
    {
        UpdateSubmitButtonIsEnabled();
    }

    /// <summary>
    /// Complaint mode needs a checked tag and non-empty text; the other mode needs only text. Null
    /// text compares as not greater than zero, so the button stays disabled.
    /// </summary>
    private void UpdateSubmitButtonIsEnabled()
    {
        if (!_isComplaint || GetSelectedTagRadioButton() != null)
        {
            if (FeedbackTextBox.Text?.Length > 0)
            {
                SubmitButton.IsEnabled = true;
                return;
            }
        }
        SubmitButton.IsEnabled = false;
    }

    private async void SubmitButton_Click(object? sender, RoutedEventArgs e)
    {
        // Disabled first so a second click cannot send a duplicate submission while the call is
        // pending.
        SubmitButton.IsEnabled = false;
        // The tag is null when none is checked or its content is not a string.
        if (
            await Container.Current.EnsureGet<IFeedbackService>().Submit(
                ViewModel.FeedbackContent,
                ViewModel.FeedbackImages.Select(x => x.FilePath).ToList(),
                (GetSelectedTagRadioButton()?.Content as string),
                ViewModel.Phone,
                ViewModel.IncludeLog))
        {
            new ToastWindow("反馈成功！", TipColor.Blue).Show();
        }
        else
        {
            new ToastWindow("网络异常，请稍后重试", TipColor.Orange).Show();
        }
        // The dialog closes after either outcome, so the user's input is not kept for a retry.
        Close?.Invoke(this, EventArgs.Empty);
    }
}
