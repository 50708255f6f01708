/*
 * Holds the sidebar's simplified state: tool buttons hide the sidebar and report a click event,
 * and an observation button fades in a hosted EasiObservationView. The observation button does
 * nothing until AddEasiObservationView has stored a view, and that method also binds the expanded
 * QR code popup to the view's view model. HideEasiObservationView fades the host grid out and then
 * empties it. On Linux, showing the view or calling UpdateClickThrough limits the X11 window's
 * input region to the rectangles of chosen visuals, so clicks elsewhere go to the windows below.
 */
using System;
using System.Collections.Immutable;
using System.Runtime.Versioning;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.LogicalTree;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Media.Immutable;
using Avalonia.Platform;
using Avalonia.Styling;
using Sytazo.Net.WebServices.EventReport.Models;
using JalviRa.Apis.Services.Foundation;
using JalviRa.Native.Linux.NativeHelpers;
using JalviRa.Native.Linux.NativeWrappers;
using JalviRa.UI.SideBars.ViewModels.EasiObservation;
using JalviRa.UI.SideBars.Views.Core;
using JalviRa.UI.SideBars.Views.SideModules;
using JalviRa.UI.Utils;
using ReactiveUI;
using static JalviRa.Native.Linux.NativeHelpers.XLib;
using FridayConfig = JalviRa.Apis.Services.Foundation.FridayConfig;

namespace JalviRa.UI.SideBars.Views.Main;

/// <summary>
/// 右侧操作条的简化状态
/// </summary>
public partial class SimpleModeView : UserControl
{
    /// <summary>
    /// Opened from the embedded asset once per instance, when the control is built.
    /// </summary>
    public IImage EasiObservationImage { get; } = new Bitmap(AssetLoader.Open(new Uri("avares://JalviRa/Assets/UI/EasiObservation/EasiObservation22.png")));

    /// <summary>
    /// Alpha 234 of 255 makes this nearly opaque; it becomes the view's InnerBackground when the
    /// view is shown in this mode.
    /// </summary>
    private readonly SolidColorBrush _observationSimpleBackgroundBrush =
        new SolidColorBrush(Color.FromArgb(234, 41, 49, 69), 1);

    /// <summary>
    /// Null means no view has been added, and the observation button then returns early.
    /// </summary>
    private EasiObservationView? _easiObservationView;

    public SimpleModeView()
    {
        InitializeComponent();
        DragBorder.InitializeMainWindowDragMove();
    }

    /// <summary>
    /// 查询是否指定的实物展台视图已经显示。
    /// </summary>
    public bool IsEasiObservationViewShown(EasiObservationView view) => _easiObservationView == view;

    /// <summary>
    /// 添加实物展台视图。
    /// 当和流程状态管理组件交互时，方法会通过实物展台 ViewModel 和实物展台视图的数据绑定来切换显示和隐藏界面。
    /// </summary>
    public void AddEasiObservationView(EasiObservationView view)
    {
        _easiObservationView = view;
        // The field is already set at this point, so a view with another data context is still
        // held but gets no popup bindings.
        if (view.DataContext is not EasiObservationViewModel viewModel)
        {
            return;
        }

        // 设置展台二维码弹出框的绑定
        ExpandedQrCodePopup[!Popup.IsOpenProperty] = new Binding("ShowExpandedQrCodeImage") { Source = viewModel, Mode = BindingMode.TwoWay };
        // Each new QrCodeImage value from the view model is pushed into the async image loader's
        // source.
        ExpandedImage.Bind(AsyncImageLoader.ImageLoader.SourceProperty, viewModel.WhenAnyValue(x => x.QrCodeImage).ToBinding());
    }

    /// <summary>
    /// 移除实物展台视图。
    /// </summary>
    public void RemoveEasiObservationView(EasiObservationView view)
    {
        // The argument is not compared, so any call clears the held view.
        _easiObservationView = null;
    }

    /// <summary>
    /// 点击按钮后收起侧边条。
    /// </summary>
    private void ToolButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // The hide is started but not awaited, so the event below is reported straight away; a
        // sender that matches no branch only hides the sidebar.
        this.GetSideBarService().HideAsync(null);
        if (sender == SystemDesktopButton)
        {
            // The label depends on the edition: the Norverex edition reports "windows desktop",
            // and other editions report the Chinese label.
            FridayConfig.EventReportAction.ReportEvent("sidebar_clear_home",
                new EventParamDictionary(("home_type", (object)(ClientEdition.Current.Name == ClientEditionName.Norverex ? "windows desktop" : "win主页"))));
        }
        else if (sender == SeewoDesktopButton)
        {
            FridayConfig.EventReportAction.ReportEvent("sidebar_clear_home",
                new EventParamDictionary(("home_type", (object)(ClientEdition.Current.Name == ClientEditionName.Norverex ? "fullscreen launcher" : "希沃桌面"))));
        }
        else if (sender == NoteButton)
        {
            FridayConfig.EventReportAction.ReportEvent("sidebar_clear_mark", new EventParamDictionary(0));
        }
        else if (sender == HalfScreenButton)
        {
            FridayConfig.EventReportAction.ReportEvent("sidebar_clear_half_screen", new EventParamDictionary(0));
        }
        else if (sender == SettingButton)
        {
            FridayConfig.EventReportAction.ReportEvent("sidebar_clear_set", new EventParamDictionary(0));
        }
    }

    /// <summary>
    /// 显示实物展台视图。
    /// 在此方法中会启用其背景，即背景面板会显示出来。
    /// </summary>
    private async void ObservationButton_OnClick(object? sender, RoutedEventArgs e)
    {
        if (_easiObservationView is null)
        {
            return;
        }

        _easiObservationView.InnerBackground = _observationSimpleBackgroundBrush;
        // A left-aligned control pads 48 on the left and a right-aligned one pads 48 on the right,
        // with 2 at the bottom in both cases.
        SimpleEasiObservationGrid.Margin = HorizontalAlignment == HorizontalAlignment.Left
            ? new Thickness(48, 0, 0, 2)
            : new Thickness(0, 0, 48, 2);
        // The view is added only once, so repeated clicks don't insert it a second time.
        if (!SimpleEasiObservationGrid.Children.Contains(_easiObservationView))
        {
            SimpleEasiObservationGrid.Children.Add(_easiObservationView);
        }

        // FillMode.Forward keeps the final opacity of 1 after the 300 ms fade ends.
        var enableAnimation = new Animation
        {
            FillMode = FillMode.Forward,
            Duration = TimeSpan.FromMilliseconds(300),
            Children =
            {
                new KeyFrame
                {
                    Cue = new Cue(0),
                    Setters =
                    {
                        new Setter(OpacityProperty, 0d),
                    },
                },
                new KeyFrame
                {
                    Cue = new Cue(1),
                    Setters =
                    {
                        new Setter(OpacityProperty, 1d),
                    },
                },
            },
        };
        // The input region is updated only after the fade-in has finished.
        await enableAnimation.RunAsync(SimpleEasiObservationGrid);

        if (OperatingSystem.IsLinux())
        {
            // Both the sidebar and the observation grid keep taking input; the rest of the window
            // passes clicks through.
            SetClickThroughWithExceptions([SideBarGrid, SimpleEasiObservationGrid]);
        }
    }

    public async System.Threading.Tasks.Task HideEasiObservationView()
    {
        // A hidden control returns without animating or clearing the grid.
        if (!IsVisible)
        {
            return;
        }

        var disableAnimation = new Animation
        {
            FillMode = FillMode.Forward,
            Duration = TimeSpan.FromMilliseconds(300),
            Children =
            {
                new KeyFrame
                {
                    Cue = new Cue(0),
                    Setters =
                    {
                        new Setter(OpacityProperty, 1d),
                    },
                },
                new KeyFrame
                {
                    Cue = new Cue(1),
                    Setters =
                    {
                        new Setter(OpacityProperty, 0d),
                    },
                },
            },
        };
        await disableAnimation.RunAsync(SimpleEasiObservationGrid);
        // Clearing after the fade detaches the view, and the next observation click adds it again;
        // the input region is not reset here.
        SimpleEasiObservationGrid.Children.Clear();
    }

    public void UpdateClickThrough()
    {
        if (OperatingSystem.IsLinux())
        {
            // Only the sidebar keeps taking input.
            SetClickThroughWithExceptions([SideBarGrid]);
        }
    }

    /// <summary>
    /// 设置 X11 窗口里侧边条和额外显示界面的穿透程度。
    /// </summary>
    [SupportedOSPlatform("linux")]
    private unsafe void SetClickThroughWithExceptions(ImmutableArray<Visual> visuals)
    {
        // The top level is cast straight to Window.
        var window = (Window)TopLevel.GetTopLevel(this)!;

        // A display connection is opened for each call and disposed when the method returns.
        using var display = XDisplay.Open();
        var windowHandle = window.TryGetPlatformHandle()!.Handle;
        // The window's screen origin is subtracted below so that each rectangle is relative to the
        // window.
        var windowScreenPoint = window.PointToScreen(new Point(0, 0));
        var rectangles = new XRectangle[visuals.Length];
        for (var i = 0; i < visuals.Length; i++)
        {
            var visual = visuals[i];
            var visualPoint = visual.PointToScreen(default);
            // Mapping the bottom-right corner to the screen gives a size in screen pixels. For
            // example, a visual at screen (1800,100) in a window at (1700,0) with its corner at
            // (1848,700) gives x=100, y=100, width=48, height=600.
            var visualSize = visual.PointToScreen(new Point(visual.Bounds.Width, visual.Bounds.Height));
            rectangles[i] = new XRectangle
            {
                x = (short)(visualPoint.X - windowScreenPoint.X),
                y = (short)(visualPoint.Y - windowScreenPoint.Y),
                width = (ushort)(visualSize.X - visualPoint.X),
                height = (ushort)(visualSize.Y - visualPoint.Y),
            };
        }

        // Pinning the array gives the native call a pointer that stays fixed.
        fixed (XRectangle* grid = rectangles)
        {
            // ShapeOp.Set replaces the window's input shape with the union of these rectangles at
            // offset 0,0.
            XShapeCombineRectangles((nint)display, windowHandle, ShapeKind.Input, 0, 0, grid, rectangles.Length, ShapeOp.Set, Ordering.UnSorted);
        }
    }
}
