using Avalonia.Controls;
using JalviRa.Framework.Input.Commands;
using JalviRa.UI.Core;
using JalviRa.UI.SideBars.Views.SideModules;
using JalviRa.UI.Utils;

namespace JalviRa.UI.SideBars.Views.Main;

/// <summary>
/// 侧边栏的常规模式：自上而下排列各个模块，每个模块以 MainViewModel 中对应的子视图模型为数据上下文；
/// “全部应用”页覆盖在模块之上。
/// </summary>
public partial class StandardModeView : UserControl
{
    public StandardModeView()
    {
        InitializeComponent();
        DragBorder.InitializeMainWindowDragMove();
        UICommands.ShowAllAppsView = new ActionCommand(() => AllInstalledAppsView.IsVisible = true);
        UICommands.HideAllAppsView = new ActionCommand(() => AllInstalledAppsView.IsVisible = false);
    }

    /// <summary>
    /// 查询是否指定的课堂观察视图已经显示在常规模式中。
    /// </summary>
    public bool IsEasiObservationViewShown(EasiObservationView view) => EasiObservationHost.Content == view;

    /// <summary>
    /// 将课堂观察视图放到常规模式的模块中。
    /// </summary>
    public void AddEasiObservationView(EasiObservationView view)
    {
        EasiObservationHost.Content = view;
    }

    /// <summary>
    /// 从常规模式中移除课堂观察视图，使它可以放到简约模式中。
    /// </summary>
    public void RemoveEasiObservationView(EasiObservationView view)
    {
        // A control can have only one visual parent, so the view is detached here before the
        // other mode takes it.
        if (EasiObservationHost.Content == view)
        {
            EasiObservationHost.Content = null;
        }
    }
}
