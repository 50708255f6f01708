/*
 * Lets the user reorder the mini-app tiles in AddedAppItemsControl by dragging, reports user
 * actions on this settings page as tracking events, and keeps a row of page-indicator dots in step
 * with a paging panel. A drag begins in OnMiniAppItemDragStarted, which captures the pointer and
 * puts a snapshot rectangle into AddedAppItemsControlGrid. It stores the item being dragged and
 * the snapshot in _draggedItem and _fakeDraggedItem. While those fields are set, pointer moves
 * slide the snapshot and reorder the bound collection. A release or a loss of capture clears them
 * and removes the snapshot. The dot list and the PagePanel drive each other's selection, and
 * _lastPageIndex stops the two from echoing changes back and forth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Rendering.Composition;
using Avalonia.Rendering.Composition.Animations;
using Avalonia.Styling;
using Avalonia.VisualTree;
using Sytazo.Linq;
using Sytazo.Net.WebServices.EventReport.Models;
using DotNetCampus.Logging;
using JalviRa.Apis.Services.Foundation.FridayConfig;
using JalviRa.Framework.Mvvm;
using JalviRa.UI.Controls;
using JalviRa.UI.Settings.ViewModels;
using JalviRa.Utils;
using DragEventArgs = JalviRa.UI.Controls.DragEventArgs;

namespace JalviRa.UI.Settings.Views.Pages;

public partial class SideBarPage : UserControl, IDisposable
{
    #region 生命周期

    /// <summary>
    /// Removes the four handlers that the constructor added to AddedAppItemsControl, so that
    /// control stops calling back into this page, then disposes a disposable DataContext and
    /// cancels TokenSource.
    /// </summary>
    public void Dispose()
    {
        AddedAppItemsControl.RemoveHandler(DraggableClickableControl.DragStartedEvent, OnMiniAppItemDragStarted);
        AddedAppItemsControl.RemoveHandler(PointerReleasedEvent, OnAddedAppItemsControlPointerReleased);
        AddedAppItemsControl.RemoveHandler(PointerCaptureLostEvent, OnAddedAppItemsControlPointerCaptureLost);
        AddedAppItemsControl.RemoveHandler(PointerMovedEvent, OnAddedAppItemsControlPointerMoved);
        (DataContext as IDisposable)?.Dispose();
        TokenSource?.Cancel();
        GC.SuppressFinalize(this);
    }
    #endregion

    #region 侧栏设置界面
    
    public SideBarPage()
    {
        // SetPointCount and SetSelectIndex read _points, so the list is created before
        // InitializeComponent runs.
        _points = [];

        InitializeComponent();
        // The tiles of all mini-apps are built in code (BuildMiniAppItem).
        AllAppItemsControl.ItemTemplate = new FuncDataTemplate<SettingsMiniAppViewModel>((_, _) => BuildMiniAppItem());

        // The view model becomes the DataContext once created. A failure is only logged, so the
        // page still opens without the view model.
        SideBarSettingsViewModel.CreateInstance()
            .Then(ApplyViewModel)
            .Catch(ex =>
            {
                Log.Error("Failed to create SideBarSettingsViewModel instance.", ex);
            });

        // The handlers sit on the items control itself. Once OnMiniAppItemDragStarted captures the
        // pointer on this control, the move, release and capture-lost events of the drag arrive
        // here.
        AddedAppItemsControl.AddHandler(DraggableClickableControl.DragStartedEvent, OnMiniAppItemDragStarted);
        AddedAppItemsControl.AddHandler(PointerReleasedEvent, OnAddedAppItemsControlPointerReleased);
        AddedAppItemsControl.AddHandler(PointerCaptureLostEvent, OnAddedAppItemsControlPointerCaptureLost);
        AddedAppItemsControl.AddHandler(PointerMovedEvent, OnAddedAppItemsControlPointerMoved);
    }
    #endregion

    #region 拖拽排序

    /// <summary>
    /// Built once per page by EnsureImplicitAnimations and shared by every visual that
    /// SetEnableAnimations hands it to.
    /// </summary>
    private ImplicitAnimationCollection? _implicitAnimations;

    /// <summary>
    /// 给指定控件启用或禁用拖拽动画
    /// </summary>
    public static void SetEnableAnimations(Control control, bool value)
    {
        // 找到控件所在的页面
        var page = control.FindAncestorOfType<SideBarPage>();
        
        // The control is not yet inside a SideBarPage, so the call is repeated once the control is
        // attached to the visual tree.
        if (page is null)
        {
            control.AttachedToVisualTree += (_, _) => SetEnableAnimations(control, true);
            return;
        }

        var visual = ElementComposition.GetElementVisual(page);
        // 若页面的 Visual 未被创建，则不启用动画（因为启用动画会报错）
        // 页面打开后，就会创建 Visual，从而自动启动动画
        if (visual is null) return;
        // The animation is attached to the composition visual of the control's visual parent, so
        // changes to that visual's Offset are animated instead of jumping.
        page.EnsureImplicitAnimations();
        var itemsControl = control.GetVisualParent()!;
        if (itemsControl is not null)
        {
            var itemsControlVisual = ElementComposition.GetElementVisual(itemsControl);
            if (itemsControlVisual is not null)
            {
                Task.Delay(TimeSpan.FromMilliseconds(100)) // 不知道为什么，要延迟一下才能生效
                    .Then(() => itemsControlVisual.ImplicitAnimations = page._implicitAnimations);
            }
        }
    }
    
    /// <summary>
    /// Needs the page's composition visual to exist, because the compositor is taken from it;
    /// SetEnableAnimations checks this before calling.
    /// </summary>
    private void EnsureImplicitAnimations()
    {
        if (_implicitAnimations is null)
        {
            var compositor = ElementComposition.GetElementVisual(this)!.Compositor;
            var offsetAnimation = compositor.CreateVector3KeyFrameAnimation();
            offsetAnimation.Target = "Offset";
#pragma warning disable SYTAZO0003
            // The only key frame, at progress 1.0, is the expression "this.FinalValue". The Offset
            // therefore animates from its current value to the newly set value over the 400 ms
            // below.
            offsetAnimation.InsertExpressionKeyFrame(1.0f, "this.FinalValue");
#pragma warning restore SYTAZO0003
            offsetAnimation.Duration = TimeSpan.FromMilliseconds(400);
            var animations = compositor.CreateAnimationGroup();
            animations.Add(offsetAnimation);
            _implicitAnimations = compositor.CreateImplicitAnimationCollection();
            // Keyed by "Offset", so the group runs whenever a visual carrying this collection has
            // its Offset changed.
            _implicitAnimations["Offset"] = animations;
        }
    }

    /// <summary>
    /// Set only while a drag is in progress. The move, release and capture-lost handlers return
    /// early while either of these two fields is null.
    /// </summary>
    private SettingsMiniAppViewModel? _draggedItem;
    private Control? _fakeDraggedItem;

    /// <summary>
    /// 当拖拽小组件开始时的事件处理方法。
    /// 主要逻辑为：1. 复制点击的小组件快照，移除关联信息。2. 将小组件快照添加到 AddedAppItemsControlGrid 中。3. 将快照的 RenderTransform 设为上一步点击的小组件的实时坐标。</summary>
    private void OnMiniAppItemDragStarted(object? sender, DragEventArgs e)
    {
        var absolutePosition = e.GetPosition(AddedAppItemsControl);

        if (e.Pointer.IsPrimary is false) return;
        if (e.GetCurrentPoint(AddedAppItemsControl).Properties.IsLeftButtonPressed is false) return;

        // The tile is found by testing the pointer position against each realized container's
        // Bounds, not from the event sender.
        var fakeDraggedControl = AddedAppItemsControl.GetRealizedContainers()
            .FirstOrDefault(c => c.Bounds.Contains(absolutePosition));
        if (fakeDraggedControl is null) return;
        if (fakeDraggedControl.DataContext is not SettingsMiniAppViewModel draggedItem) return;

        // Marking the event handled and capturing the pointer on the items control routes the rest
        // of the drag's pointer events to the handlers added in the constructor.
        e.Handled = true;
        e.Pointer.Capture(AddedAppItemsControl);

        // 隐藏滚动栏 因为滚动栏是显示在panel中 拖拽时会影响展示
        MainPageScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;

        // The snapshot copies only the element named ButtonContentBorder. Without that element no
        // snapshot is made and the drag fields stay unset.
        var button = fakeDraggedControl.GetVisualDescendants().FirstOrDefault(x => x.Name == "ButtonContentBorder");
        if (button is null) return;

        // A VisualBrush paints the live visual of the tile's button, so the rectangle looks like
        // the tile without copying the control.
        var brush = new VisualBrush(button);
        _draggedItem = draggedItem;
        
        // Top-left alignment inside the grid makes the TranslateTransform offsets measure from the
        // grid's top-left corner.
        Control fakeDraggedItem = _fakeDraggedItem = new Rectangle
        {
            Fill = brush,
            Width = fakeDraggedControl.Bounds.Size.Width,
            Height = fakeDraggedControl.Bounds.Size.Height,
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Top,
            UseLayoutRounding = false
        };
        var fakeDraggedItemTranslate = new TranslateTransform();
        var position = e.GetPosition(AddedAppItemsControlGrid);
        // The snapshot is centred on the pointer and kept inside the grid. For example, with a
        // grid 300 wide and a tile 80 wide, pointer X 20 gives 20 - 40 = -20, which is clamped to
        // 0. Pointer X 290 gives 250, which is clamped to 300 - 80 = 220.
        fakeDraggedItemTranslate.X = double.Clamp(position.X - fakeDraggedControl.Bounds.Size.Width / 2d, 0, AddedAppItemsControlGrid.Bounds.Size.Width - fakeDraggedControl.Bounds.Size.Width); // 手指抓取的位置位于控件中点
        position = e.GetPosition(AddedAppItemsControlGrid);
        fakeDraggedItemTranslate.Y = double.Clamp(position.Y - fakeDraggedControl.Bounds.Size.Height / 2d, 0, AddedAppItemsControlGrid.Bounds.Size.Height - fakeDraggedControl.Bounds.Size.Height);
        fakeDraggedItem.RenderTransform = fakeDraggedItemTranslate;
        draggedItem.IsDragging = true;
        // Added as the last child, so it is drawn over the grid's earlier children.
        AddedAppItemsControlGrid.Children.Add(fakeDraggedItem);
    }

    /// <summary>
    /// 当拖拽小组件移动时的事件处理方法。
    /// 主要逻辑为：拖拽移动样式时，更改快照的 RenderTransform。在判断列表中的其它控件中有无重合或超出边界的控件，若有则交换或更新拖拽项在列表中的索引。
    /// </summary>
    private void OnAddedAppItemsControlPointerMoved(object? sender, PointerEventArgs e)
    {
        if (e.Pointer.IsPrimary is false) return;

        if (_draggedItem is not { } draggedItem) return;
        if (_fakeDraggedItem is not { } fakeDraggedItem) return;
        // The ItemsSource is expected to be an ObservableCollection, so Move below reorders the
        // very list the control displays.
        var items = (ObservableCollection<SettingsMiniAppViewModel>)AddedAppItemsControl.ItemsSource!;
        
        e.Handled = true;

        var absolutePosition = e.GetPosition(AddedAppItemsControl);

        // The pointer is clamped as the snapshot's centre point, half a tile in from each grid
        // edge, so the translation below never pushes the snapshot outside the grid.
        absolutePosition = new Point(
            double.Clamp(absolutePosition.X, fakeDraggedItem.Bounds.Size.Width / 2d,
                AddedAppItemsControlGrid.Bounds.Size.Width - fakeDraggedItem.Bounds.Size.Width / 2d),
            double.Clamp(absolutePosition.Y, fakeDraggedItem.Bounds.Size.Height / 2d,
                AddedAppItemsControlGrid.Bounds.Size.Height - fakeDraggedItem.Bounds.Size.Height / 2d));
        fakeDraggedItem.RenderTransform = new TranslateTransform
        {
            X = absolutePosition.X - (fakeDraggedItem.Bounds.Size.Width / 2d),
            Y = absolutePosition.Y - (fakeDraggedItem.Bounds.Size.Height / 2d)
        };

        // Each container's bounds grow by half the WrapPanel item spacing horizontally and half
        // the line spacing vertically. A pointer in the gap between tiles then still hits a tile.
        // With ItemSpacing 8, each tile grows 4 to the left and right, covering the 8-wide gap.
        var itemMargin = new Thickness(
            AddedAppItemsControl.ItemsPanelRoot is WrapPanel wrap ? wrap.ItemSpacing / 2 : 0,
            AddedAppItemsControl.ItemsPanelRoot is WrapPanel wrap2 ? wrap2.LineSpacing / 2 : 0);
        // The position of the first realized container that is hit becomes the target index in the
        // collection.
        var movedIndex = AddedAppItemsControl.GetRealizedContainers()
            .FirstIndexOf(c => c.Bounds.Inflate(itemMargin).Contains(absolutePosition));

        // No tile was hit. If the pointer lies right of and below the last container's top-left
        // corner, the item is moved to the end. Example: last tile at (200,100) and pointer at
        // (250,130) gives movedIndex = ItemCount - 1.
        if (movedIndex < 0)
        {
            var latestContainer = AddedAppItemsControl.ContainerFromIndex(AddedAppItemsControl.ItemCount - 1);
            if (latestContainer is null) return;

            var latestPosition = latestContainer.Bounds.TopLeft;
            if (absolutePosition.X > latestPosition.X && absolutePosition.Y > latestPosition.Y)
            {
                movedIndex = AddedAppItemsControl.ItemCount - 1;
            }
        }

        var oldIndex = items.IndexOf(draggedItem);
        // The collection is changed only when the target differs from the current index, so
        // hovering over the item's own slot does nothing.
        if (movedIndex < 0 || movedIndex == oldIndex) return;
        items.Move(oldIndex, movedIndex);
    }

    /// <summary>
    /// Ends the drag in the same way as a release and also reports where the item finally landed.
    /// </summary>
    private void OnAddedAppItemsControlPointerCaptureLost(object? sender, PointerCaptureLostEventArgs e)
    {
        if (e.Pointer.IsPrimary is false) return;

        if (_draggedItem is not { } draggedItem) return;
        if (_fakeDraggedItem is not { } fakeDraggedItem) return;
        // Nothing is done if the dragged item no longer has a realized container in the list.
        if (AddedAppItemsControl.ContainerFromItem(draggedItem) is null) return;

        e.Handled = true;

        // 重设为自动
        MainPageScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;

        draggedItem.IsDragging = false;
        _draggedItem = null;
        AddedAppItemsControlGrid.Children.Remove(fakeDraggedItem);
        _fakeDraggedItem = null;

        if (DataContext is SideBarSettingsViewModel viewModel)
        {
            var items = (ObservableCollection<SettingsMiniAppViewModel>)AddedAppItemsControl.ItemsSource!;
            // tools_no is the 1-based final position; an item that ends at index 2 reports "3".
            EventReportAction.ReportEvent("settings_2_personalization_sidebar_set_tools_drag",
                new EventParamDictionary
                {
                    {"tools_name", draggedItem.Name},
                    {"tools_no", (items.IndexOf(draggedItem) + 1).ToString()}
                });

            // RaiseMiniAppItems is called once the drag ends, not after each Move.
            viewModel.RaiseMiniAppItems();
        }
    }

    /// <summary>
    /// Once either this handler or the capture-lost handler has cleared _draggedItem, the other
    /// returns at its early check, so the cleanup runs once per drag.
    /// </summary>
    private void OnAddedAppItemsControlPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        if (e.Pointer.IsPrimary is false) return;

        if (_draggedItem is not { } draggedItem) return;
        if (_fakeDraggedItem is not { } fakeDraggedItem) return;
        if (AddedAppItemsControl.ContainerFromItem(draggedItem) is null) return;

        e.Handled = true;

        MainPageScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;

        draggedItem.IsDragging = false;
        _draggedItem = null;
        AddedAppItemsControlGrid.Children.Remove(fakeDraggedItem);
        _fakeDraggedItem = null;

        if (DataContext is SideBarSettingsViewModel viewModel)
        {
            viewModel.RaiseMiniAppItems();
        }
    }

    #endregion
    
    #region 事件跟踪

    // 模式按钮事件跟踪
    private void NormalModeButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // Reports which sidebar mode button was clicked, as a fixed string parameter.
        EventReportAction.ReportEvent("settings_2_personalization_sidebar_set_mode_switch",
            new EventParamDictionary
            {
                {"sidebar_set_mode", "常规"}
            });
    }

    private void SimpleModeButton_OnClick(object? sender, RoutedEventArgs e)
    {
        EventReportAction.ReportEvent("settings_2_personalization_sidebar_set_mode_switch",
            new EventParamDictionary
            {
                {"sidebar_set_mode", "极简"}
            });
    }

    //默认预设按钮事件跟踪
    private void RestoreButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // Reports the restore click with an empty parameter set.
        EventReportAction.ReportEvent("settings_2_personalization_sidebar_set_default", []);
    }


    //开关跟踪事件
    private void BasicSettingsToggleSwitch_OnIsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        // Reports the switch's state after the change. Any IsChecked other than true, including
        // null, is reported with the second value.
        if (sender is ToggleSwitch toggle)
        {
            EventReportAction.ReportEvent("settings_2_personalization_sidebar_set_lightness_switch_click",
                new EventParamDictionary
                {
                    {"switch_state", toggle.IsChecked == true ? "开" : "关"}
                });
        }
    }

    private void IotSettingsToggleSwitch_OnIsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        if (sender is ToggleSwitch toggle)
        {
            EventReportAction.ReportEvent("settings_2_personalization_sidebar_set_iot_switch_click",
                new EventParamDictionary
                {
                    {"switch_state", toggle.IsChecked == true ? "开" : "关"}
                });
        }
    }

    private void ProcessManagerToggleSwitch_OnIsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        if (sender is ToggleSwitch toggle)
        {
            EventReportAction.ReportEvent("settings_2_personalization_sidebar_set_process_switch_click",
                new EventParamDictionary
                {
                    {"switch_state", toggle.IsChecked == true ? "开" : "关"}
                });
        }
    }

    private void DesktopFileToggleSwitch_OnIsCheckedChanged(object? sender, RoutedEventArgs e)
    {
        if (sender is ToggleSwitch toggle)
        {
            EventReportAction.ReportEvent("settings_2_personalization_sidebar_set_files_switch_click",
                new EventParamDictionary
                {
                    {"switch_state", toggle.IsChecked == true ? "开" : "关"}
                });
        }
    }

    #region 添加和移除小组件按键跟踪

    /// <summary>
    /// Reports only when the tile is not yet enabled, that is, when the click adds it. tools_number
    /// is the current count plus one, so five added tiles report 6.
    /// </summary>
    private void AddMiniAppButton_OnClick(object? sender, RoutedEventArgs e)
    {
        if (sender is not Button control) return;
        if (control.DataContext is not SettingsMiniAppViewModel settingsMiniAppViewModel) return;

        if (settingsMiniAppViewModel.IsEnabled is false)
        {
            var observableCollection =
                (ObservableCollection<SettingsMiniAppViewModel>)AddedAppItemsControl.ItemsSource!;

            EventReportAction.ReportEvent("settings_2_personalization_sidebar_set_tools_add",
                new EventParamDictionary
                {
                    {"tools_name", settingsMiniAppViewModel.Name},
                    {"tools_number", observableCollection.Count + 1}
                });
        }
    }

    /// <summary>
    /// Reports only when the tile is enabled, that is, when the click removes it. tools_number is
    /// the current count minus one, so five added tiles report 4.
    /// </summary>
    private void RemoveMiniAppButton_OnClick(object? sender, RoutedEventArgs e)
    {
        if (sender is not DraggableClickableControl control) return;
        if (control.DataContext is not SettingsMiniAppViewModel settingsMiniAppViewModel) return;

        if (settingsMiniAppViewModel.IsEnabled)
        {
            var observableCollection =
                (ObservableCollection<SettingsMiniAppViewModel>)AddedAppItemsControl.ItemsSource!;

            EventReportAction.ReportEvent("settings_2_personalization_sidebar_set_tools_remove",
                new EventParamDictionary
                {
                    {"tools_name", settingsMiniAppViewModel.Name},
                    {"tools_number", observableCollection.Count - 1}
                });
        }
    }

    #endregion

    #endregion

    #region 桌面助手逻辑

    /// <summary>
    /// Records the page shown, so the dot selection set here is not treated as a request to slide
    /// the panel.
    /// </summary>
    private void PagePanel_PageChanged(object? sender, int currentPageIndex)
    {
        SetSelectIndex(currentPageIndex);
        _lastPageIndex = currentPageIndex;
    }

    /// <summary>
    /// Taken from the sender of PageCountChanged and used to slide the panel when a dot is chosen.
    /// </summary>
    private PagePanel? _pagePanel;


    private void PagePanel_PageCountChanged(object? sender, int pageCount)
    {
        if (sender is PagePanel panel) _pagePanel = panel;
        SetPointCount(pageCount);
    }
    private readonly List<double> _points;
    private int _lastPageIndex;

    /// <summary>
    /// Keeps one entry in _points per page, and the entries serve only as dot items. A count of 3
    /// gives three entries with the first dot selected. A count of 0 or 1 clears the list and hides
    /// the dots.
    /// </summary>
    private void SetPointCount(int count)
    {
        // An unchanged count returns early, so the current dot selection is kept.
        if (count == _points.Count)
            return;

        if (count <= 1)
        {
            _points.Clear();
            EllipseListBox.IsVisible = false;
            return;
        }

        EllipseListBox.IsVisible = true;
        _points.Clear();
        _points.Add(0);
        for (var i = 1; i < count; i++)
        {
            _points.Add(0);
        }

        // A fresh copy is assigned, so the dot list gets a new ItemsSource each time the count
        // changes.
        EllipseListBox.ItemsSource = _points.ToList();
        SetSelectIndex(0);
    }

    /// <summary>
    /// Out-of-range indexes are ignored. The selection handler is detached while the index is set,
    /// so selecting a dot from code never calls SlideToPage.
    /// </summary>
    private void SetSelectIndex(int index)
    {
        if (index < 0 || index >= _points.Count)
            return;

        EllipseListBox.SelectionChanged -= EllipseListBox_OnSelectionChanged;
        EllipseListBox.SelectedIndex = index;
        EllipseListBox.SelectionChanged += EllipseListBox_OnSelectionChanged;
    }

    /// <summary>
    /// Runs when the user picks a dot: the panel slides to that page unless it is already the page
    /// last recorded, and the index is recorded.
    /// </summary>
    private void EllipseListBox_OnSelectionChanged(object? sender, SelectionChangedEventArgs e)
    {
        if (_lastPageIndex != EllipseListBox.SelectedIndex)
        {
            _pagePanel?.SlideToPage(EllipseListBox.SelectedIndex);
            _lastPageIndex = EllipseListBox.SelectedIndex;
        }
    }
    #endregion
}
