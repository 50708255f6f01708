/*
 * Code-behind for a side-bar panel that shows mini app buttons across pages, with a row of dots
 * marking the current page. Button clicks and external open requests both go through OpenMiniApp,
 * which may hide the side bar and then runs the app's open command with the current alignment and
 * screen. The paging panel reports its page count and page changes, which rebuild the dot list and
 * move its selection. Picking a dot slides the panel in turn, and _lastPageIndex is shared by both
 * directions so one change does not echo back as the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Threading;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using JalviRa.Framework.Input.Commands;
using Sytazo.Net.WebServices.EventReport.Models;
using Sytazo.Udi.Service;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Apps.MiniApps;
using JalviRa.Apis.Services.Foundation;
using JalviRa.Apis.Services.SideBarActions;
using JalviRa.Apis.Services.Udi;
using JalviRa.UI.Controls;
using JalviRa.UI.Core;
using JalviRa.UI.SideBars.ViewModels.Apps;
using JalviRa.UI.SideBars.Views.Core;
using JalviRa.UI.Utils;
using FridayConfig = JalviRa.Apis.Services.Foundation.FridayConfig;

namespace JalviRa.UI.SideBars.Views.SideModules;

public partial class MiniAppsView : UserControl
{
    public MiniAppsView()
    {
        InitializeComponent();
        // Registers the reset action globally, so each new instance replaces the command set by
        // the previous one.
        UICommands.ResetMiniAppView = new ActionCommand(ResetMiniAppView);
        DataContextChanged += OnDataContextChanged;

        // The subscription happens only when the edition's feature switch is on; otherwise the
        // provider field stays null and open requests are never handled.
        if (ProvideSideBarCapability)
        {
            _sideBarCapabilityProvider = Container.Current.EnsureGet<ISideBarCapabilityProvider>();
            _sideBarCapabilityProvider.RequestReceived += SideBarCapabilityProviderOnRequestReceived;
        }
    }

    private bool ProvideSideBarCapability => ClientEdition.Current.FeatureSwitches.ProvideSideBarCapability;

    private void OnDataContextChanged(object? sender, EventArgs e)
    {
        if (DataContext is not MiniAppsViewModel vm)
            return;

        // Gives the view model a way to look up images by key in this control's own resources.
        vm.RegisterImageLocator(FindImageResource);
    }

    private IImage? FindImageResource(string resourceKey)
    {
        if (Resources.TryGetResource(resourceKey, null, out var resource) && resource is IImage image)
            return image;

        return null;
    }

    private void MiniAppButton_Click(object sender, RoutedEventArgs e)
    {
        var vm = ((Button)sender).EnsureDataContext<MiniAppViewModel>();
        if (vm is null)
            return;

        OpenMiniApp(vm);

        // tools_no is the app's one-based position in the list, so the third app reports "3".
        FridayConfig.EventReportAction.ReportEvent("sidebar_tools_click", new EventParamDictionary(
            ("tools_name", vm.Name),
            ("tools_no", (this.EnsureDataContext<MiniAppsViewModel>().MiniApps.IndexOf(vm) + 1).ToString())));
    }

    private void OpenMiniApp(MiniAppViewModel vm)
    {
        // Apps excluded from screenshots get a short 50 ms hide animation instead of the default.
        // The hide is not awaited, so the open command starts right away.
        if (vm.Info.NeedHideMainWindowWhenClick)
            this.GetSideBarService().HideAsync(vm.Info.ExcludeWindowFromScreenshot is true
                ? new WindowHideOptions() { AnimationDuration = TimeSpan.FromMilliseconds(50) }
                : WindowHideOptions.Default);

        vm.Info.OpenCommand.ExecuteAsync(new MiniAppInfoOpeningContext
        {
            Alignment = this.GetSideBarService().CurrentAlignment,
            Screen = GetCurrentScreen()
        });
    }

    private Screen GetCurrentScreen()
    {
        var currentTopLevel = (Window?)TopLevel.GetTopLevel(this);
        return currentTopLevel.SafeGetScreen();
    }

    private void SideBarCapabilityProviderOnRequestReceived(object? sender, UdiServiceRequest e)
    {
        if (e.Request == "/v1/residentsidebar/miniapps/open")
        {
            // The request is answered with an empty body at once, before any app opens; the lookup
            // and opening are queued to the UI thread.
            _sideBarCapabilityProvider?.Response(e, "");
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                if (DataContext is not MiniAppsViewModel vm)
                    return;
                if (e.Data == null)
                    return;

                // Malformed JSON is logged instead of thrown, and an Id that matches no mini app
                // does nothing.
                try
                {
                    var data = JsonSerializer.Deserialize(e.Data, MiniAppsJsonContext.Default.MiniAppData);
                    if (data is not null)
                    {
                        var targetMiniApp = vm.MiniApps.FirstOrDefault(m => m.Info.Id == data.Id);
                        if (targetMiniApp is not null)
                        {
                            OpenMiniApp(targetMiniApp);
                        }
                    }
                }
                catch (Exception exception)
                {
                    Log.Error($"Handle SideBarCapabilityProvider Request Failed, {e.Request} {e.Data}", exception);
                }
            });
        }
    }

    private void ResetMiniAppView()
    {
        // Resets only when a page after the first is selected, so the first page and the no-dots
        // case are skipped.
        if (EllipseListBox.SelectedIndex > 0)
        {
            _pagePanel?.ResetPanel();
        }
    }

    private void PagePanel_PageChanged(object? sender, int currentPageIndex)
    {
        SetSelectIndex(currentPageIndex);
        // Direction is judged against the previous page index; an equal index counts as a left
        // slide.
        if (currentPageIndex > _lastPageIndex)
        {
            FridayConfig.EventReportAction.ReportEvent("sidebar_tools_more_slide_right", new EventParamDictionary() { { "tools_page_no", currentPageIndex } });
        }
        else
        {
            FridayConfig.EventReportAction.ReportEvent("sidebar_tools_more_slide_left", new EventParamDictionary() { { "tools_page_no", currentPageIndex } });
        }
        _lastPageIndex = currentPageIndex;
    }

    private void PagePanel_PageCountChanged(object? sender, int pageCount)
    {
        if (sender is PagePanel pagePanel)
        {
            // Keeps the panel that raised the event so that dot selection and reset can drive it
            // later.
            _pagePanel = pagePanel;
        }
        SetPointCount(pageCount);
    }

    // 设置小圆点的数量
    private void SetPointCount(int count)
    {
        // An unchanged count returns early, so the current selection is kept.
        if (count == _points.Count)
            return;

        if (count <= 1)
        {
            // 隐藏小圆点
            _points.Clear();
            EllipseListBox.IsVisible = false;
            return;
        }

        EllipseListBox.IsVisible = true;
        _points.Clear();
        // One placeholder value per page: a count of 3 gives three dots.
        _points.Add(0);
        for (int i = 1; i < count; i++)
        {
            _points.Add(0.0);
        }
        // 显示列表
        EllipseListBox.ItemsSource = _points.ToList();
        SetSelectIndex(0);
    }

    // 设置选中
    private void SetSelectIndex(int index)
    {
        // A slide is reported only when moving forward, with a one-based page number.
        if (index > EllipseListBox.SelectedIndex)
        {
            FridayConfig.EventReportAction.ReportEvent("sidebar_tools_more_slide", new EventParamDictionary() { { "tools_page_no", (index+1).ToString() } });
        }
        // The handler is detached while SelectedIndex is set, so a change made in code does not
        // call back into SlideToPage.
        EllipseListBox.SelectionChanged -= EllipseListBox_OnSelectionChanged;
        EllipseListBox.SelectedIndex = index;
        EllipseListBox.SelectionChanged += EllipseListBox_OnSelectionChanged;
    }

    private void EllipseListBox_OnSelectionChanged(object? sender, SelectionChangedEventArgs e)
    {
        if (_lastPageIndex == EllipseListBox.SelectedIndex)
        {
            return;
        }
        _pagePanel?.SlideToPage(EllipseListBox.SelectedIndex);
        _lastPageIndex = EllipseListBox.SelectedIndex;
    }
    
    private readonly ISideBarCapabilityProvider? _sideBarCapabilityProvider;
    private int _lastPageIndex = 0;
    private PagePanel? _pagePanel;
    private readonly List<double> _points = new List<double>();
}
