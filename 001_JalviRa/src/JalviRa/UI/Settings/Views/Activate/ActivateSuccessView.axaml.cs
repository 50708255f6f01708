/*
 * Code-behind for a panel shown once an AI feature is activated. When it loads, it fills in the
 * school code and the AI device serial, and shows "--" for either value it cannot get. Clicking
 * the help panel reports an analytics event chosen by the bound item's key, then opens the help
 * page in the default browser. The back button asks the enclosing ActivatePage to return to its
 * list.
 */
using System;
using System.Diagnostics;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.VisualTree;
using JalviRa.Apis.Services.DeviceInformation;
using JalviRa.Apis.Services.SeewoAI;
using JalviRa.UI.Settings.ViewModels;
using JalviRa.UI.Settings.Views.Pages;
using DotNetCampus.Logging;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using JalviRa.Utils;
using FridayConfig = JalviRa.Apis.Services.Foundation.FridayConfig;

namespace JalviRa.UI.Settings.Views.Activate;

public partial class ActivateSuccessView : UserControl
{
	public ActivateSuccessView()
	{
		InitializeComponent();
		// Only in design mode does it bind the second designer sample item, with a fixed end date,
		// so the previewer has data to show; at runtime the constructor sets no DataContext.
		if (Avalonia.Controls.Design.IsDesignMode)
		{
			var item = ActivateViewModel.GetDefaultForDesigner().ActivateItems[1];
			item.EndDate = new DateOnly(2027, 2, 5);
			DataContext = item;
		}
	}

	private void HelpPanel_PointerReleased(object? sender, PointerReleasedEventArgs e)
	{
		// 埋点
		var item = DataContext as ActivateItem;
		var paramDic = AIActivateReportHelper.GetEventParamDictionary();

		// A key other than these three, or a DataContext that is not an ActivateItem, reports no
		// event but still opens the help page.
		switch (item?.Key)
		{
			case "easiinsight":
				JalviRa.Apis.Services.Foundation.FridayConfig.EventReportAction.ReportEvent("settings_2_system_ai_feedback_detection_faq_click", paramDic);
				break;
			case "EasiScreenPerception":
				JalviRa.Apis.Services.Foundation.FridayConfig.EventReportAction.ReportEvent("settings_2_system_ai_teaching_detection_faq_click", paramDic);
				break;
			case "easicare":
				JalviRa.Apis.Services.Foundation.FridayConfig.EventReportAction.ReportEvent("settings_2_system_ai_student_detection_faq_click", paramDic);
				break;
		}

		var psi = new ProcessStartInfo("https://help.vendor.example/faq/ai-activate") { UseShellExecute = true };
		// A failure to start the browser is logged and swallowed, so the pointer handler never
		// throws.
		try
		{
			Process.Start(psi);
		}
		catch (Exception ex)
		{
			Log.Error("[ActivateSuccessView] OpenHelp error. ", ex);
		}
	}

	private async void ActivateSuccessView_Loaded(object? sender, RoutedEventArgs e)
	{
		// Stays false on a failed result, on a thrown exception or on an empty code, and each of
		// these ends with "--" shown.
		bool hasSchoolCode = false;

		try
		{
			var schoolInfoResult = await new SchoolInfoManager().GetSchoolInfoAsync();
			if (schoolInfoResult.IsSuccess)
			{
				var schoolCode = schoolInfoResult.Value!.Value.SchoolCode;
				if (!string.IsNullOrEmpty(schoolCode))
				{
					hasSchoolCode = true;
					SchoolCodeTextBlock.Text = schoolCode;
				}
			}
			else
			{
				Log.Error("[ActivateSuccessView] GetSchoolInfoAsync error.", schoolInfoResult.Exception);
			}
		}
		catch (Exception ex)
		{
			Log.Error("[ActivateSuccessView] GetSchoolInfoAsync error", ex);
		}

		if (!hasSchoolCode)
		{
			SchoolCodeTextBlock.Text = "--";
		}

		var aiDeviceSN = Container.Current.EnsureGet<ISeewoAIService>().AIDeviceSN;
		// The serial is read after the school lookup has finished; a null or empty serial shows
		// "--".
		SNTextBlock.Text = string.IsNullOrEmpty(aiDeviceSN) ? "--" : aiDeviceSN;
	}

	private void BackButton_Click(object? sender, RoutedEventArgs e)
	{
		// Does nothing when the view is not inside an ActivatePage.
		this.FindAncestorOfType<ActivatePage>()?.GoToList();
	}
}
