/*
 * Backs a single advanced-settings toggle. Setting IsEassEnabled to a new value raises changing
 * and changed notifications, records an analytics event labelled with the on or off state, and
 * then applies the choice through EassUtils. Setting the same value again does nothing.
 */
using System.Collections.Immutable;
using Avalonia.Platform;
using ReactiveUI;
using SeewoAiServiceClient;
using JalviRa.Framework;
using JalviRa.Framework.Mvvm;
using JalviRa.Apis.Services.Foundation;
using JalviRa.Utils;
using FridayConfig = JalviRa.Apis.Services.Foundation.FridayConfig;

namespace JalviRa.UI.Settings.ViewModels;

/// <summary>
/// 系统设置里的杂项设置部分，包括 EASS 启用开关等。
/// </summary>
public class AdvancedSettingsViewModel : ViewModelBase
{
    private bool _isEassEnabled;
    public bool IsEassEnabled
    {
        get => _isEassEnabled;
        set
        {
            // Returning early on an unchanged value keeps a repeated binding write from reporting
            // the event or re-applying the setting.
            if (_isEassEnabled == value) return;

            this.RaisePropertyChanging();
            _isEassEnabled = value;
            this.RaisePropertyChanged();

            OnIsEassEnabledChanged(value);
        }
    }

    /// <summary>
    /// Reports first and applies second, so the event is recorded even if applying the status
    /// throws.
    /// </summary>
    private static void OnIsEassEnabledChanged(bool value)
    {
        FridayConfig.EventReportAction.ReportEvent("settings_2_system_advanced_dynamic_system_resource_allocation_switch_click",
                                                   parameters: new()
                                                   {
                                                       ["switch_state"] = value ? "开" : "关"
                                                   });
        EassUtils.SetEassEnableStatus(value);
    }
}
