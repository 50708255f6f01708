/*
 * Works out which groups and items of a settings window are shown, and exposes each as a bindable
 * property that raises change notifications. UpdateItemsVisible recomputes every flag from the
 * board generation, the platform, feature switches, a registry or directory probe and the AI
 * service's state. It runs when IwbGeneration changes, when the asynchronous EASS check finishes
 * on the UI thread, and when the AI service raises its activation-status event. Group flags are
 * read back from item flags, so each item must be assigned before its group. Dispose detaches the
 * service event handler.
 */
using System;
using System.IO;
using System.Threading;
using Avalonia;
using Avalonia.Rendering;
using Avalonia.Threading;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using DotNetCampus.Logging;
using Microsoft.Win32;
using ReactiveUI;
using JalviRa.Apis.Services.SeewoAI;
using JalviRa.Utils;

namespace JalviRa.UI.Settings.ViewModels;

public class SettingWindowViewModel : ReactiveObject, IDisposable
{
    public SettingWindowViewModel()
    {
        // Going through the private setter triggers the first recompute, unless the detected
        // generation equals the field's default value; in that case the setter returns early and
        // no recompute runs here.
        IwbGeneration = IWBInfoHelper.GetIWBGeneration();

        // The check is asynchronous. Its continuation moves to the UI thread because the setters
        // raise notifications that the view observes. It then recomputes so that
        // IsSystemGroupVisible reflects the new IsAdvancedVisible.
        EassUtils.GetIsEassInstalled(CancellationToken.None)
            .Then(x => Dispatcher.UIThread.InvokeAsync(() =>
            {
                Log.Info($"[SettingWindowViewModel] EASS installed: {x}");
                IsAdvancedVisible = x;
                UpdateItemsVisible();
            }));

        // The handler is attached only when both the feature switch is on and the platform is
        // Windows; otherwise visibility changes only through the other two triggers.
        if (ClientEdition.Current.FeatureSwitches.UseSeewoAI && OperatingSystem.IsWindows())
        {
            Log.Info("[SettingWindowViewModel] Use SeewoAIService for settings visibility updates.");
            Container.Current.EnsureGet<ISeewoAIService>().ActivationSourceStatusChanged += OnActivationSourceStatusChanged;
        }
    }

    public void Dispose()
    {
        // Removing a handler that was never added leaves a C# event unchanged, so this also runs
        // when the constructor skipped the subscription.
        Container.Current.EnsureGet<ISeewoAIService>().ActivationSourceStatusChanged -= OnActivationSourceStatusChanged;
    }

    private void OnActivationSourceStatusChanged(object? sender, EventArgs args)
    {
        // Invoke blocks the thread that raised the event until the recompute on the UI thread has
        // finished.
        Dispatcher.UIThread.Invoke(UpdateItemsVisible);
    }

    private bool _isAboutSettingsVisible;

    private bool _isAiActivateSettingsVisible;

    private bool _isDesktopSettingsVisible;

    private bool _isGeneralGroupVisible;

    private bool _isNetworkSettingsVisible;

    private bool _isPersonalizationGroupVisible;

    private bool _isSideBarSettingsVisible;

    private bool _isSystemGroupVisible;

    private bool _isSystemUpgradeSettingsVisible;

    private bool _isAdvancedVisible;

    private IwbGeneration _iwbGeneration;

    private bool _showBackButton;

    public bool ShowBackButton
    {
        get => _showBackButton;
        set => this.RaiseAndSetIfChanged(ref _showBackButton, value);
    }


    public IwbGeneration IwbGeneration
    {
        get => _iwbGeneration;
        private set
        {
            // RaiseAndSetIfChanged compares the value itself, but this explicit check is what
            // stops UpdateItemsVisible from running when nothing changed.
            if (_iwbGeneration == value)
            {
                return;
            }

            this.RaiseAndSetIfChanged(ref _iwbGeneration, value);
            UpdateItemsVisible();
        }
    }

    public bool IsGeneralGroupVisible
    {
        get => _isGeneralGroupVisible;
        private set => this.RaiseAndSetIfChanged(ref _isGeneralGroupVisible, value);
    }
    
    public bool IsNetworkSettingsVisible
    {
        get => _isNetworkSettingsVisible;
        private set => this.RaiseAndSetIfChanged(ref _isNetworkSettingsVisible, value);
    }

    public bool IsPersonalizationGroupVisible
    {
        get => _isPersonalizationGroupVisible;
        private set => this.RaiseAndSetIfChanged(ref _isPersonalizationGroupVisible, value);
    }

    public bool IsDesktopSettingsVisible
    {
        get => _isDesktopSettingsVisible;
        private set => this.RaiseAndSetIfChanged(ref _isDesktopSettingsVisible, value);
    }

    public bool IsSideBarSettingsVisible
    {
        get => _isSideBarSettingsVisible;
        private set => this.RaiseAndSetIfChanged(ref _isSideBarSettingsVisible, value);
    }

    public bool IsSystemGroupVisible
    {
        get => _isSystemGroupVisible;
        private set => this.RaiseAndSetIfChanged(ref _isSystemGroupVisible, value);
    }

    public bool IsAIActivateSettingsVisible
    {
        get => _isAiActivateSettingsVisible;
        private set => this.RaiseAndSetIfChanged(ref _isAiActivateSettingsVisible, value);
    }

    public bool IsSystemUpgradeSettingsVisible
    {
        get => _isSystemUpgradeSettingsVisible;
        private set => this.RaiseAndSetIfChanged(ref _isSystemUpgradeSettingsVisible, value);
    }

    public bool IsAdvancedVisible
    {
        get => _isAdvancedVisible;
        private set => this.RaiseAndSetIfChanged(ref _isAdvancedVisible, value);
    }

    public bool IsAboutSettingsVisible
    {
        get => _isAboutSettingsVisible;
        private set => this.RaiseAndSetIfChanged(ref _isAboutSettingsVisible, value);
    }

    private void UpdateItemsVisible()
    {
        // Network settings need all three: Windows, generation 713 or 8, and the Iris key in the
        // 32-bit view of HKLM. The opened subkey is disposed on return.
        bool GetIsNetworkSettingsVisible(IwbGeneration iwbGeneration)
        {
            if (!OperatingSystem.IsWindows())
            {
                return false;
            }

            if (iwbGeneration is not (IwbGeneration.Generation713 or IwbGeneration.Generation8))
            {
                return false;
            }

            using var irisKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)
                .OpenSubKey("SOFTWARE\\SOLLEVO\\Iris");
            if (irisKey is null)
            {
                Log.Info($"[SettingWindowViewModel] Iris registry key not found, network settings will not be visible.");
                return false;
            }

            return true;
        }
        // Captured by the desktop local function below, so both checks see the same snapshot of
        // the generation.
        var iwbGeneration = IwbGeneration;

        // On Windows the feature switch overrides the generation test. On Linux only the launcher
        // directory matters, and other platforms always get false.
        bool GetIsDesktopSettingsVisible()
        {
            if (OperatingSystem.IsWindows())
            {
                if (ClientEdition.Current.FeatureSwitches.ForceShowDesktopSettingsTab)
                {
                    return true;
                }

                return iwbGeneration is IwbGeneration.Generation713 or IwbGeneration.Generation8;
            }

            if (OperatingSystem.IsLinux())
            {
                return Directory.Exists("/usr/local/share/LightAppRendersResources/seewoLinux-lightapp-launcher");
            }

            return false;
        }

        // Resolved on every recompute, whether or not the UseSeewoAI switch is on.
        var seewoAi = Container.Current.EnsureGet<ISeewoAIService>();
        var hasCCSAgentInfo = seewoAi.CCSAgentInfo != null;
        var hasKindLink = seewoAi.GetHasKindLink();

        Log.Info($"[SettingWindowViewModel] UpdateItemsVisible: " +
                 $"IwbGeneration={iwbGeneration}, " +
                 $"HasCcsAgentInfo={hasCCSAgentInfo}, HasKindLink={hasKindLink}");

        IsNetworkSettingsVisible = GetIsNetworkSettingsVisible(iwbGeneration);
        // The general group currently holds only the network item, so it mirrors that flag.
        IsGeneralGroupVisible = IsNetworkSettingsVisible;
        
        IsDesktopSettingsVisible = GetIsDesktopSettingsVisible();

        // SideBar settings
        IsSideBarSettingsVisible = iwbGeneration is not IwbGeneration.Generation7;

        // Example: Generation7 on Linux without the launcher directory gives desktop false and
        // sidebar false, so the personalization group is hidden.
        IsPersonalizationGroupVisible = IsDesktopSettingsVisible || IsSideBarSettingsVisible;

        IsAIActivateSettingsVisible = hasCCSAgentInfo || hasKindLink;

        // Parsed as (generation is 713 or 8) && Windows, because the pattern binds before &&.
        IsSystemUpgradeSettingsVisible = iwbGeneration is IwbGeneration.Generation713 or IwbGeneration.Generation8 &&
                                         OperatingSystem.IsWindows();

        IsAboutSettingsVisible = ClientEdition.Current.FeatureSwitches.ShowAboutSettingsTab;

        // IsAdvancedVisible stays false until the EASS callback sets it, so on its own it can only
        // show this group after that callback's recompute.
        IsSystemGroupVisible = IsAIActivateSettingsVisible || IsSystemUpgradeSettingsVisible || IsAdvancedVisible ||
                               IsAboutSettingsVisible;
    }
}
