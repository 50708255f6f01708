/*
 * In DEBUG builds and only in design mode, hooks DataContextChanged so that a previewed control
 * whose context is a T implementing ISideBarDataProvider loads its data.
 */
using System.Diagnostics;
using Avalonia.Controls;
using JalviRa.UI.Core;

namespace JalviRa.UI.SideBars.Views.Core;

public static class SideBarDataDesignExtensions
{
    /// <summary>
    /// 在 DEBUG 生成中，当界面预览时自动为控件设置 DataContext。
    /// </summary>
    [Conditional("DEBUG")]
    public static void FillDesignData<T>(this Control control)
    {
        if (!Design.IsDesignMode)
        {
            return;
        }

        // The handler is never removed, so every later matching DataContext change calls
        // UpdateDataAsync again.
        control.DataContextChanged += async (sender, e) =>
        {
            if (control.DataContext is T model)
            {
                if (model is ISideBarDataProvider dataProvider)
                {
                    await dataProvider.UpdateDataAsync();
                }
            }
        };
    }
}
