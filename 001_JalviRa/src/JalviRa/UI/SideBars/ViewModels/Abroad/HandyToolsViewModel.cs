/*
 * Backs the side bar's handy tools panel with commands to show the Windows desktop, bring up the
 * Norverex launcher, open the system input source menu and show all apps, plus two flags the view
 * binds to. UpdateDataAsync refreshes those flags, but only while the ShowHandyTools feature
 * switch is on. When ProvideSideBarCapability is on at construction, it also answers two side bar
 * capability requests: one switches to the current home, chosen by LauncherEnabled, and the other
 * reports that home type as JSON.
 */
using System.Text.Json;
using System.Windows.Input;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using Sytazo.Udi.Service;
using DotNetCampus.Logging;
using static JalviRa.Apis.Esb;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Apis.Services.Udi;
using JalviRa.Framework.Input.Commands;
using JalviRa.Framework.Mvvm;
using JalviRa.UI.Core;
using JalviRa.UI.Settings.Abroad;
using JalviRa.Utils;
using ReactiveUI;

namespace JalviRa.UI.SideBars.ViewModels.Abroad;

public class HandyToolsViewModel : ServiceViewModel, ISideBarDataProvider
{
    private bool _inputAvailable;
    private bool _launcherEnabled;
    private readonly ISideBarCapabilityProvider? _sideBarCapabilityProvider;

    public HandyToolsViewModel()
    {
        BackToWindowsDesktopCommand = new ActionCommand(SystemBehaviour.ShowDesktop);
        BackToLauncherCommand = new ActionCommand(OpenLauncher);
        OpenInputSourceCommand = new AsyncCommand(OpenInputSourceAsync);
        ShowAllAppsCommand = UICommands.ShowAllAppsView;

        // The switch is read once here, so turning it on later never subscribes the request
        // handler.
        if (ProvideSideBarCapability)
        {
            _sideBarCapabilityProvider = Container.Current.EnsureGet<ISideBarCapabilityProvider>();
            _sideBarCapabilityProvider.RequestReceived += SideBarCapabilityProviderOnRequestReceived;
        }
    }

    public ICommand BackToWindowsDesktopCommand { get; }

    public ICommand BackToLauncherCommand { get; }

    public AsyncCommand OpenInputSourceCommand { get; }

    public ICommand ShowAllAppsCommand { get; }

    public bool LauncherEnabled
    {
        get => _launcherEnabled;
        set => this.RaiseAndSetIfChanged(ref _launcherEnabled, value);
    }

    public bool InputAvailable
    {
        get => _inputAvailable;
        set => this.RaiseAndSetIfChanged(ref _inputAvailable, value);
    }

    public Task UpdateDataAsync()
    {
        if (!ClientEdition.Current.FeatureSwitches.ShowHandyTools)
        {
            return Task.CompletedTask;
        }

        // The input source check is started without being awaited, so InputAvailable changes later
        // when it finishes, while LauncherEnabled is already set when this method returns.
        UpdateInputAvailableAsync();
        UpdateLauncherEnabled();
        return Task.CompletedTask;
    }

    private async Task UpdateInputAvailableAsync()
    {
        InputAvailable = await InputSourceHelper.CheckInputSourceExist();
    }

    private void UpdateLauncherEnabled()
    {
        LauncherEnabled = NorverexLauncherHelper.GetNorverexLauncherAutoStart();
    }

    private void OpenLauncher()
    {
        // On any other system the command throws NotSupportedException instead of doing nothing.
        if (OperatingSystem.IsWindows())
        {
            // HideAsync is started but not awaited, so the launcher is shown while the side bar
            // may still be hiding.
            Container.Current.EnsureGet<ISideBarService>().HideAsync();
            NorverexLauncherHelper.ShowNorverexLauncher();
        }
        else
        {
            throw new NotSupportedException("Operating system is not supported");
        }
    }

    private Task OpenInputSourceAsync()
    {
        Container.Current.EnsureGet<ISideBarService>().HideAsync();
        return Apis.Esb.UdiClient.PostAsync("/v1/system/show/input/menu", "");
    }

    private void SideBarCapabilityProviderOnRequestReceived(object? sender, UdiServiceRequest e)
    {
        const string activateRequest = "/v1/residentsidebar/handy/home/activate";
        const string typeRequest = "/v1/residentsidebar/handy/home/type";
        if (e.Request == activateRequest)
        {
            // The activate request is answered at once with an empty body, before the home is
            // switched on the UI thread.
            _sideBarCapabilityProvider?.Response(e, "");
            _ = Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
            {
                // Uses the cached LauncherEnabled from the last UpdateDataAsync or type query; it
                // is not re-read here.
                if (LauncherEnabled)
                {
                    BackToLauncherCommand.Execute(null);
                }
                else
                {
                    BackToWindowsDesktopCommand.Execute(null);
                }
            });
        }
        else if (e.Request == typeRequest)
        {
            // 查询当前首页类型
            _ = Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
            {
                try
                {
                    // Unlike activate, the flag is re-read before answering, so with launcher
                    // auto-start on the reply is a serialized HandyHomeType carrying "Launcher",
                    // otherwise "Windows".
                    UpdateLauncherEnabled();
                    string type = JsonSerializer.Serialize(new HandyHomeType(LauncherEnabled ? "Launcher" : "Windows"),
                        HandyToolsJsonContext.Default.HandyHomeType);
                    _sideBarCapabilityProvider?.Response(e, type);
                }
                catch (Exception exception)
                {
                    // If anything throws, only a log entry is written and this request gets no
                    // response.
                    Log.Error($"SideBarCapabilityProviderOnRequestReceived failed {e.Request} {e.Data}",
                        exception);
                }
            });
        }
    }

    private bool ProvideSideBarCapability => ClientEdition.Current.FeatureSwitches.ProvideSideBarCapability;
}
