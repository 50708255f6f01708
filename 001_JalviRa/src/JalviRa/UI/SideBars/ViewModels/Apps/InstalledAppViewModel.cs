/*
 * Wraps one installed app for the side bar's app list. Name, icon path and identity come from the
 * app info, and the owning list sets the pinned-state flags, which raise change notifications
 * through ReactiveUI. The icon bitmap is created lazily on request. The open command either starts
 * the local executable or, for non-PC apps, asks a service over the UDI client to start the app by
 * id.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Threading.Tasks;
using Avalonia.Media.Imaging;
using JalviRa.Framework.Input.Commands;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Apps;
using JalviRa.Apis.Services.Apps.InstalledApps;
using JalviRa.Apis.Services.Apps.PinnedApps.Configs;
using JalviRa.Apis.Services.Udi;
using JalviRa.Framework.Mvvm;
using JalviRa.UI.Utils;
using JalviRa.Utils.Apps;
using JalviRa.Utils.IO;
using ReactiveUI;

namespace JalviRa.UI.SideBars.ViewModels.Apps;

public sealed class InstalledAppViewModel : ReactiveObject, IAppViewModel<InstalledAppInfo>
{
    public InstalledAppInfo Info { get; }

    public string Name => Info.Name;

    public string? IconPath => Info.IconPath;

    /// <summary>
    /// Keyed by app id, so the list's change detection treats two view models for the same app as
    /// equal.
    /// </summary>
    public object EqualityKey => Info.Id;

    private bool _isLastPinnedApp;

    public bool IsLastPinnedApp
    {
        get => _isLastPinnedApp;
        set => this.RaiseAndSetIfChanged(ref _isLastPinnedApp, value);
    }

    private bool _isPinnedApp;

    public bool IsPinnedApp
    {
        get => _isPinnedApp;
        set => this.RaiseAndSetIfChanged(ref _isPinnedApp, value);
    }

    private Bitmap? _icon;

    public Bitmap? Icon
    {
        get => _icon;
        private set => this.RaiseAndSetIfChanged(ref _icon, value);
    }

    public AsyncCommand OpenCommand { get; }

    public InstalledAppViewModel(InstalledAppInfo info)
    {
        Info = info;
        OpenCommand = new AsyncCommand(() => OnOpen(info));
    }

    public async Task UpdateIconImageAsync(int desiredIconSize)
    {
        try
        {
            // Loads at most once: after a bitmap is set, later calls with a different size keep
            // the first image. A failure leaves Icon null, so the next call tries again.
            if (Icon is null)
            {
                Icon = await Info.CreateIconImage(desiredIconSize);
            }
        }
        catch
        {
            // 无所谓
        }
    }

    private static async Task OnOpen(InstalledAppInfo app)
    {
        if (app.RunningPlatform == RunningPlatform.Pc)
        {
            if (!string.IsNullOrEmpty(app.ExecutablePath))
            {
                // Only a PC app with a non-empty path reaches here; UseShellProcessToken selects
                // the launcher whose name indicates normal access rights, and both launchers
                // receive the expanded arguments.
                if (app.UseShellProcessToken)
                {
                    await ShellExecutor.StartProcessWithNormalAccessRightsBackgroundAsync(app.ExecutablePath,
                        app.GetExpandedArguments());
                }
                else
                {
                    await ShellExecutor.StartProcessBackgroundAsync(app.ExecutablePath,
                        app.GetExpandedArguments());
                }
            }
            else
            {
                // An empty path is only logged, and the command completes without launching
                // anything.
                Log.Warn($"[PinnedApp] 可执行文件路径为空：{app.Name} {app.Id} {app.Arguments}");
            }
        }
        else
        {
            // The request body carries just the app id, serialized with the source-generated JSON
            // context.
            await Apis.Esb.UdiClient.PostAsync("/v1/touchmenu/app/start", JsonSerializer.Serialize(new AppIdObject
            {
                AppId = app.Id
            }, PinnedAppsJsonContext.Default.AppIdObject));
        }
    }
}
