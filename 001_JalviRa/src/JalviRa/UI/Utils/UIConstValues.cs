using System;
using JalviRa.Apis.Services.SideBarActions;
using Sytazo.AppHosting.Extensions.DependencyInjection;

namespace JalviRa.UI.Utils;

/// <summary>
/// 全局 UI 常量值。
/// </summary>
/// <remarks>
/// 一些调整 UI 宽度或高度的常量。<br/>
/// * 例如顶栏按钮距离顶部的距离 72 dp。
/// </remarks>
public static class UIConstValues
{
    /// <summary>
    /// 一些控件距离上方或下方的边距。
    /// </summary>
    public const double VerticalEdgeDistance = 72.0;

    public const int ReferenceHeight = 1080;

    private const int AppIconSize = 40;

    /// <summary>
    /// Turns a design icon size into pixels, e.g. 40 at a scale of 1.5 gives 60. ISideBarService
    /// must already be registered in the container.
    /// </summary>
    public static int GetUIScaledAppIconSize(int iconSize = AppIconSize)
    {
        var service = Container.Current.EnsureGet<ISideBarService>();
        return (int)Math.Round(service.CurrentUIScaleToPixel * iconSize);
    }
}
