/*
 * Settings page that checks for a system update each time it is entered and lets the user download
 * it. OnEnter subscribes to download progress and shows the check result, and OnLeave
 * unsubscribes, so every entry must be paired with a leave or progress handlers pile up.
 * ShowUpdateInfo rebuilds the visibility and text of every control from the service's IsDownloaded
 * and IsDownloading flags, and it runs again after a download ends. Progress events may arrive off
 * the UI thread, so they are posted to it before the bar moves.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Threading;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using JalviRa.Apis.Services.SystemUpdate;

namespace JalviRa.UI.Settings.Views.Pages;

/// <summary>
/// 系统升级页：经 <see cref="ISystemUpdateService"/> 检查新版本并下载升级包。
/// </summary>
public partial class UpdatePage : UserControl, IPageWithSwitchSensitive
{
    private readonly ISystemUpdateService _systemUpdateService = Container.Current.EnsureGet<ISystemUpdateService>();

    public UpdatePage()
    {
        InitializeComponent();
    }

    public async void OnEnter()
    {
        _systemUpdateService.DownloadProgress += OnDownloadProgress;
        StatusTextBlock.Text = "正在检查更新…";
        ShowUpdateInfo(await _systemUpdateService.CheckUpdate());
    }

    public void OnLeave()
    {
        _systemUpdateService.DownloadProgress -= OnDownloadProgress;
    }

    private void ShowUpdateInfo(UpdateInfo? updateInfo)
    {
        DescriptionTextBlock.IsVisible = updateInfo is not null;
        DownloadButton.IsVisible = updateInfo is not null && !_systemUpdateService.IsDownloaded;
        // The button stays disabled while the service reports a download in progress, including
        // one started before the page was re-entered.
        DownloadButton.IsEnabled = !_systemUpdateService.IsDownloading;
        DownloadProgressBar.IsVisible = _systemUpdateService.IsDownloading;
        if (updateInfo is null)
        {
            StatusTextBlock.Text = "已是最新版本";
            return;
        }

        StatusTextBlock.Text = _systemUpdateService.IsDownloaded
            ? $"新版本 {updateInfo.Version} 已下载：{_systemUpdateService.DownloadFilePath}"
            : $"发现新版本 {updateInfo.Version}（{updateInfo.FileSize}）";
        DescriptionTextBlock.Text = updateInfo.Description;
    }

    private async void DownloadButton_Click(object? sender, RoutedEventArgs e)
    {
        DownloadButton.IsEnabled = false;
        DownloadProgressBar.IsVisible = true;
        if (!await _systemUpdateService.Download())
        {
            StatusTextBlock.Text = "下载失败，请稍后重试";
        }
        ShowUpdateInfo(_systemUpdateService.UpdateInfo);
    }

    private void OnDownloadProgress(object? sender, SystemUpdateDownloadProgressEventArgs e)
    {
        // The bar gets the fraction Downloaded/Total, so 25 of 100 gives 0.25. A Total of zero or
        // less shows 0 instead of dividing by it.
        Dispatcher.UIThread.Post(() =>
            DownloadProgressBar.Value = e.Total > 0 ? (double)e.Downloaded / e.Total : 0);
    }
}
