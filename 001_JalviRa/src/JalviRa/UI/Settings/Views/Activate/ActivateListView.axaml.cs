using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.VisualTree;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using Sytazo.Net.WebServices.EventReport.Models;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Foundation;
using JalviRa.Apis.Services.SeewoAI;
using JalviRa.UI.Settings.ViewModels;
using JalviRa.UI.Settings.Views.Pages;
using JalviRa.Utils;
using Newtonsoft.Json;
using SeewoAiServiceClient.Models;
using System;
using FridayConfig = JalviRa.Apis.Services.Foundation.FridayConfig;

namespace JalviRa.UI.Settings.Views.Activate;

public partial class ActivateListView : UserControl
{
    public ActivateViewModel ViewModel { get; }

    public ActivateListView()
    {
        ViewModel = ActivateViewModel.GetDefault();

        if (Design.IsDesignMode)
        {
            ViewModel = ActivateViewModel.GetDefaultForDesigner();
        }

        DataContext = ViewModel;

        InitializeComponent();
    }

    private void ActivateButton_Click(object sender, RoutedEventArgs e)
    {
        var activateItem = (sender as Button)?.DataContext as ActivateItem;
        var parent = this.FindAncestorOfType<ActivatePage>();

        if (activateItem != null && parent != null)
        {
            EventParamDictionary eventParams = AIActivateReportHelper.GetEventParamDictionary();
            switch (activateItem.Key)
            {
                case "easiinsight":
                    eventParams["ai_feedback_activate_status"] = AIActivateReportHelper.ActivateStatusToString(activateItem.ActivateStatus);
                    FridayConfig.EventReportAction.ReportEvent("settings_2_system_ai_feedback_entr_click", eventParams);
                    break;
                case "EasiScreenPerception":
                    eventParams["ai_teaching_activate_status"] = AIActivateReportHelper.ActivateStatusToString(activateItem.ActivateStatus);
                    FridayConfig.EventReportAction.ReportEvent("settings_2_system_ai_teaching_entr_click", eventParams);
                    break;
                case "easicare":
                    eventParams["ai_student_activate_status"] = AIActivateReportHelper.ActivateStatusToString(activateItem.ActivateStatus);
                    FridayConfig.EventReportAction.ReportEvent("settings_2_system_ai_student_entr_click", eventParams);
                    break;
            }
            parent.Activate(activateItem);
        }
    }

    private async void ActivateListView_Load(object? sender, RoutedEventArgs e)
    {
        foreach (var item in ViewModel.ActivateItems)
        {
            item.RefreshVisibility();
            item.IsInit = false;
        }

        var eventParams = AIActivateReportHelper.GetEventParamDictionary();
        var seewoAIService = Container.Current.EnsureGet<ISeewoAIService>();

        foreach (var item in ViewModel.ActivateItems)
        {
            ServiceActivationStatus? info = await seewoAIService.GetActivateStatus(item.Key);
            if (info != null)
            {
                Log.Info($"[ActivateListView] GetActivateStatus Key: {item.Key}. Data: {JsonConvert.SerializeObject(info)}");
                item.UpdateFromActivationInfo(info.ActivationInfo);
                item.IsInit = true;
                switch (item.Key)
                {
                    case "EasiScreenPerception":
                        eventParams["ai_teaching_activate_status"] = AIActivateReportHelper.ActivateStatusToString(item.ActivateStatus);
                        break;
                    case "easiinsight":
                        eventParams["ai_feedback_activate_status"] = AIActivateReportHelper.ActivateStatusToString(item.ActivateStatus);
                        break;
                    case "easicare":
                        eventParams["ai_student_activate_status"] = AIActivateReportHelper.ActivateStatusToString(item.ActivateStatus);
                        break;
                }
            }
            else
            {
                Log.Error($"[ActivateListView] GetActivateStatus failed, key: {item.Key}.");
            }
        }

        FridayConfig.EventReportAction.ReportEvent("settings_2_system_ai_activate_page_status", eventParams);
    }
}
