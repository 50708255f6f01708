/*
 * Keeps a "simple mode" flag in step across this view model, the stored main configuration and the
 * UDI endpoint /v1/touchmenu/mode, and exposes the side bar's button commands. The constructor
 * registers a push handler for that endpoint, builds the commands and starts an unawaited initial
 * read. Pushes and later reads all go through UpdateSimpleMode, which parses the JSON, then sets
 * the property and the stored configuration on the UI thread. When the side bar asks for fresh
 * data, UpdateDataAsync refreshes the mode, annotation, desktop and input flags without waiting
 * for them.
 */
using Avalonia.Threading;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using JalviRa.Framework.Input.Commands;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Apps.MiniApps;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Apis.Services.Udi;
using JalviRa.Framework.Mvvm;
using JalviRa.UI.Core;
using JalviRa.UI.Settings;
using JalviRa.UI.SideBars.ViewModels.Apps;
using JalviRa.UI.Utils;
using JalviRa.Utils;
using ReactiveUI;
using System;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using static JalviRa.Apis.Esb;

namespace JalviRa.UI.SideBars.ViewModels;

public class SimpleModeViewModel : ServiceViewModel, ISideBarDataProvider
{
    private bool _isSimpleMode;
    private bool _isVelsatecDesktopEnabled;
    private bool _isAnnotationInstalled;
    private bool _isObservationRunning;
    private bool _inputAvailable;
    
    /// <summary>
    /// Open command of the annotation mini app, captured by UpdateDataAsync; while it is null,
    /// OpenAnnotation does nothing.
    /// </summary>
    private AsyncCommand<MiniAppInfoOpeningContext>? _annotationCommand;
    
    public SimpleModeViewModel()
    {
        // Mode changes pushed by the service take the same parsing path as the initial read.
        Apis.Esb.UdiClient.AddHandler("/v1/touchmenu/mode", DockModeHandler);
        
        SystemDesktopCommand = new ActionCommand(SystemBehaviour.ShowDesktop);
        VelsatecDesktopCommand = new ActionCommand(VelsatecLauncherUtils.ShowLauncher);
        AnnotationCommand = new AsyncCommand<SideBarAlignment>(OpenAnnotation);
        HalfScreenCommand = new ActionCommand(HalfScreenEnabled);
        SettingCommand = new ActionCommand<Avalonia.Controls.Control>(OpenSetting);
        AbroadInputCommand = new ActionCommand(OpenInputSource);
        
        // Not awaited, so the constructor returns at once; errors are logged inside.
        InitSimpleModeAsync();
    }
    
    public bool IsVelsatecDesktopEnabled
    {
        get => _isVelsatecDesktopEnabled;
        set => this.RaiseAndSetIfChanged(ref _isVelsatecDesktopEnabled, value);
    }
    
    public bool IsAnnotationInstalled
    {
        get => _isAnnotationInstalled;
        set => this.RaiseAndSetIfChanged(ref _isAnnotationInstalled, value);
    }

    public bool IsObservationRunning
    {
        get => _isObservationRunning;
        set => this.RaiseAndSetIfChanged(ref _isObservationRunning, value);
    }

    public bool IsSimpleMode
    {
        get => _isSimpleMode;
        // Only SetIsSimpleMode and the mode update paths change this flag.
        private set => this.RaiseAndSetIfChanged(ref _isSimpleMode, value);
    }

    public bool InputAvailable
    {
        get => _inputAvailable;
        set => this.RaiseAndSetIfChanged(ref _inputAvailable, value);
    }

    public ActionCommand SystemDesktopCommand { get; }
    public ActionCommand VelsatecDesktopCommand { get; }
    public AsyncCommand<SideBarAlignment> AnnotationCommand { get; }
    public ActionCommand HalfScreenCommand { get; }
    public ActionCommand<Avalonia.Controls.Control> SettingCommand { get; }
    public ActionCommand AbroadInputCommand { get; }

    /// <summary>
    /// Writes the flag locally and to configuration; only generation 8 devices also post it, e.g.
    /// true sends {"mode":"1"}. Other devices get an already completed task.
    /// </summary>
    public Task SetIsSimpleMode(bool isSimpleMode)
    {
        IsSimpleMode = isSimpleMode;
        AppConfigurator.Of<MainConfiguration>().IsSimpleMode = isSimpleMode;
        if (HardwareRecognizer.IsGeneration8Device)
        {
            return Apis.Esb.UdiClient.PostAsync("/v1/touchmenu/mode", JsonSerializer.Serialize(new UdiStringModeObject { Mode = isSimpleMode ? "1" : "0" }, SimpleModeJsonContext.Default.UdiStringModeObject));
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// The refreshes are started and not awaited, so the returned task completes before they
    /// finish. If no MiniAppsViewModel is found among the ancestors, the annotation flag and
    /// command keep their previous values.
    /// </summary>
    public Task UpdateDataAsync()
    {
        _ = UpdateSimpleModeAsync();
        var miniAppsVm = this.FindInTreeHierarchy<MiniAppsViewModel>();
        if (miniAppsVm is not null)
        {
            var miniAppVm = miniAppsVm.MiniApps.FirstOrDefault(a => a.Info.Id == "com.sytazo.velsatec.desktop_annotation");
            IsAnnotationInstalled = miniAppVm is not null;
            _annotationCommand = miniAppVm?.Info.OpenCommand;
        }
        
        _ = UpdateIsVelsatecDesktopEnabledAsync();
        _ = UpdateInputAvailableAsync();
        return Task.CompletedTask;
    }

    private async Task InitSimpleModeAsync()
    {
        // A stored true is taken as is and the service is not asked; only a stored false leads to
        // a read from the service.
        if (AppConfigurator.Of<MainConfiguration>().IsSimpleMode)
        {
            IsSimpleMode = AppConfigurator.Of<MainConfiguration>().IsSimpleMode;
            return;
        }
        try
        {
            var content = await Apis.Esb.UdiClient.GetStringAsync("/v1/touchmenu/mode");
            UpdateSimpleMode(content);
        }
        catch (Exception ex)
        {
            Log.Error("[SimpleMode] 初始化小工具模式失败", ex);
        }
    }

    private async Task UpdateSimpleModeAsync()
    {
        // With custom simple tools, or on generation 8 devices, the stored configuration is the
        // source of the mode and no read is made.
        if (ClientEdition.Current.FeatureSwitches.UseCustomSimpleTools)
        {
            Dispatcher.UIThread.InvokeAsync(() =>
                IsSimpleMode = AppConfigurator.Of<MainConfiguration>().IsSimpleMode);
            return;
        }
        if (HardwareRecognizer.IsGeneration8Device)
        {
            Dispatcher.UIThread.InvokeAsync(() =>
                IsSimpleMode = AppConfigurator.Of<MainConfiguration>().IsSimpleMode);
            return;
        }
        try
        {
            var content = await Apis.Esb.UdiClient.GetStringAsync("/v1/touchmenu/mode");
            UpdateSimpleMode(content);
        }
        catch (Exception ex)
        {
            Log.Error("[SimpleMode] 初始化小工具模式失败", ex);
        }
    }

    private void UpdateSimpleMode(string content)
    {
        // Null or empty content leaves the current mode unchanged.
        if(string.IsNullOrEmpty(content))
        {
            return;
        }

        try
        {
            // Only "1" means simple mode, so "0" or any other value turns it off.
            var mode = JsonSerializer.Deserialize(content, SimpleModeJsonContext.Default.UdiStringModeObject).Mode;
            // The bound property and configuration are updated on the UI thread, whatever thread
            // delivered the content.
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                IsSimpleMode = mode == "1";
                AppConfigurator.Of<MainConfiguration>().IsSimpleMode = IsSimpleMode;
            });
        }
        catch (Exception ex)
        {
            Log.Error("[SimpleMode] UpdateSimpleMode Failed.", ex);
        }
    }

    private async Task UpdateIsVelsatecDesktopEnabledAsync()
    {
        // Only the first item of the returned pair is used; any value other than true reads as
        // disabled.
        var isVelsatecDesktopEnabled = (await VelsatecLauncherUtils.GetLauncherAndDesktopAssistantAutomaticStartup()).Item1;
        IsVelsatecDesktopEnabled = isVelsatecDesktopEnabled == true;
    }

    private async Task UpdateInputAvailableAsync()
    {
        InputAvailable = await InputSourceHelper.CheckInputSourceExist();
    }

    private void DockModeHandler(string content) => UpdateSimpleMode(content);
    
    /// <summary>
    /// Opens the annotation mini app on the main window's screen with the given side bar alignment.
    /// </summary>
    private Task OpenAnnotation(SideBarAlignment alignment)
    {
        if (_annotationCommand is not null)
        {
            var info = new MiniAppInfoOpeningContext
            {
                Screen = GetMainWindow()?.SafeGetScreen(),
                Alignment = alignment,
            };
            _annotationCommand.Execute(info);
        }
        return Task.CompletedTask;
    }

    private void HalfScreenEnabled()
    {
        // Started without waiting; the result is ignored.
        _ = Apis.Esb.UdiClient.SetEnableAsync("/v1/system/screen/half/enable", true);
    }
    
    private void OpenSetting(Avalonia.Controls.Control control)
    {
        var screen = control.SafeGetScreen();
        // With custom titles the settings window opens on the display mode page; otherwise no page
        // is passed.
        var page = ClientEdition.Current.FeatureSwitches.UseCustomTitle
            ? CommandLines.SettingPage.DisplayMode
            : default(CommandLines.SettingPage?);
        SettingHelper.OpenSetting(screen, page);
    }
    
    private void OpenInputSource()
    {
        // The side bar is hidden first, then the system input menu is requested; neither call is
        // awaited.
        Container.Current.EnsureGet<ISideBarService>().HideAsync(null);
    
        _ = Apis.Esb.UdiClient.PostAsync("/v1/system/show/input/menu", "");
    }

    /// <summary>
    /// Returns null when the app is not using a classic desktop lifetime or its main window is not
    /// a MainWindow.
    /// </summary>
    private static MainWindow? GetMainWindow()
    {
        var app = Avalonia.Application.Current;
        return (app?.ApplicationLifetime as Avalonia.Controls.ApplicationLifetimes.IClassicDesktopStyleApplicationLifetime)
            ?.MainWindow as MainWindow;
    }
}

/// <summary>
/// JSON body for the mode endpoint, e.g. {"mode":"1"}, used for both reading and posting.
/// </summary>
internal readonly record struct UdiStringModeObject
{
    [System.Text.Json.Serialization.JsonPropertyName("mode")]
    public required string Mode { get; init; }
}


[System.Text.Json.Serialization.JsonSerializable(typeof(UdiStringModeObject))]
internal partial class SimpleModeJsonContext : System.Text.Json.Serialization.JsonSerializerContext;
